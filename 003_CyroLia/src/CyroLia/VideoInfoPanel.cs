using System.Drawing;
using System.Windows.Forms;
using PlayUtilities;

namespace CyroLia
{
    /// <summary>
    /// What video plays: the skin's background and DVD case, the item's cover in the case, and
    /// the now-playing, title, summary and stats texts. Skin rectangles are in the skin's
    /// coordinates and are drawn relative to the background rectangle.
    /// </summary>
    public class VideoInfoPanel : UserControl
    {
        internal Image dvdCaseImage = new Bitmap(1, 1);
        internal Image backImage = new Bitmap(1, 1);
        internal Rectangle dvdCaseRect;
        internal Rectangle dvdCoverRect;
        internal Rectangle nowPlayingRect;
        internal Rectangle summaryRect;
        internal Rectangle titleRect;
        internal Rectangle statsRect;
        internal Rectangle backRect;
        private PlayItem item = new PlayItem();
        private string stats = "";
        private Brush textBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
        private Font textFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);
        private Font titleFont = new Font("Arial", 13, FontStyle.Bold, GraphicsUnit.Pixel);

        public VideoInfoPanel()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        internal void setItem(PlayItem item, string stats)
        {
            this.item = item;
            this.stats = stats;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Color.Black);
            g.DrawImage(backImage, ClientRectangle);
            Image cover = MusicInfoPanel.coverOf(item);
            if (cover != null)
                g.DrawImage(cover, at(dvdCoverRect));
            g.DrawImage(dvdCaseImage, at(dvdCaseRect));
            g.DrawString("Now playing", textFont, textBrush, at(nowPlayingRect));
            g.DrawString(item.title, titleFont, textBrush, at(titleRect));
            g.DrawString(item.description, textFont, textBrush, at(summaryRect));
            g.DrawString(stats, textFont, textBrush, at(statsRect));
        }

        private RectangleF at(Rectangle r)
        {
            return new RectangleF(r.X - backRect.X, r.Y - backRect.Y, r.Width, r.Height);
        }
    }
}
