using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PlayUtilities;

namespace CyroLia
{
    /// <summary>
    /// What plays, over the output: the skin's background, a case with the item's cover in it,
    /// and the now-playing, title and stats texts; MusicInfoPanel and VideoInfoPanel add their
    /// own. Skin rectangles are in the skin's coordinates and are drawn relative to backRect.
    /// </summary>
    public abstract class InfoPanel : UserControl
    {
        internal Image backImage = new Bitmap(1, 1);
        internal Rectangle nowPlayingRect;
        internal Rectangle titleRect;
        internal Rectangle statsRect;
        internal Rectangle backRect;
        protected PlayItem item = new PlayItem();
        private string stats = "";
        protected Brush textBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
        protected Font textFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);
        private Font titleFont = new Font("Arial", 13, FontStyle.Bold, GraphicsUnit.Pixel);

        protected InfoPanel()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        internal void setItem(PlayItem item, string stats)
        {
            this.item = item;
            this.stats = stats;
            Invalidate();
        }

        /// <summary>
        /// Paints the background, the cover in its case and the shared texts; the item's cover,
        /// or the image its cover file names, and the case alone when it has neither.
        /// </summary>
        protected void paint(Graphics g, Image caseImage, Rectangle caseRect, Rectangle coverRect, string title)
        {
            g.Clear(Color.Black);
            g.DrawImage(backImage, ClientRectangle);
            if (item.cover == null && item.coverFileName.Length > 0 && File.Exists(item.coverFileName))
                item.cover = new Bitmap(item.coverFileName);
            if (item.cover != null)
                g.DrawImage(item.cover, at(coverRect));
            g.DrawImage(caseImage, at(caseRect));
            g.DrawString("Now playing", textFont, textBrush, at(nowPlayingRect));
            g.DrawString(title, titleFont, textBrush, at(titleRect));
            g.DrawString(stats, textFont, textBrush, at(statsRect));
        }

        protected RectangleF at(Rectangle r)
        {
            return new RectangleF(r.X - backRect.X, r.Y - backRect.Y, r.Width, r.Height);
        }
    }
}
