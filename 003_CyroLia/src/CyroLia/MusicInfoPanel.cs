using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PlayUtilities;

namespace CyroLia
{
    /// <summary>
    /// What music plays: the skin's background and album case, the item's cover in the case, and
    /// the now-playing, title, artist, album and stats texts. Skin rectangles are in the skin's
    /// coordinates and are drawn relative to the background rectangle.
    /// </summary>
    public class MusicInfoPanel : UserControl
    {
        internal Image albumCaseImage = new Bitmap(1, 1);
        internal Image backImage = new Bitmap(1, 1);
        internal Rectangle albumCaseRect;
        internal Rectangle albumCoverRect;
        internal Rectangle nowPlayingRect;
        internal Rectangle artistRect;
        internal Rectangle titleRect;
        internal Rectangle statsRect;
        internal Rectangle albumRect;
        internal Rectangle backRect;
        private PlayItem item = new PlayItem();
        private string stats = "";
        private Brush textBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
        private Font textFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);
        private Font titleFont = new Font("Arial", 13, FontStyle.Bold, GraphicsUnit.Pixel);

        public MusicInfoPanel()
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
            Image cover = coverOf(item);
            if (cover != null)
                g.DrawImage(cover, at(albumCoverRect));
            g.DrawImage(albumCaseImage, at(albumCaseRect));
            g.DrawString("Now playing", textFont, textBrush, at(nowPlayingRect));
            g.DrawString(item.track.Length > 0 ? item.track : item.title, titleFont, textBrush, at(titleRect));
            g.DrawString(item.artist, textFont, textBrush, at(artistRect));
            g.DrawString(item.album, textFont, textBrush, at(albumRect));
            g.DrawString(stats, textFont, textBrush, at(statsRect));
        }

        private RectangleF at(Rectangle r)
        {
            return new RectangleF(r.X - backRect.X, r.Y - backRect.Y, r.Width, r.Height);
        }

        /// <summary>
        /// The item's cover, or the image its cover file names; null when it has neither, and
        /// then the case alone shows.
        /// </summary>
        internal static Image coverOf(PlayItem item)
        {
            if (item.cover == null && item.coverFileName.Length > 0 && File.Exists(item.coverFileName))
                item.cover = new Bitmap(item.coverFileName);
            return item.cover;
        }
    }
}
