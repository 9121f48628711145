using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// What music plays: the album case and cover, the title (the track's name when known),
    /// artist, album and stats.
    /// </summary>
    public class MusicInfoPanel : InfoPanel
    {
        internal Image albumCaseImage = new Bitmap(1, 1);
        internal Rectangle albumCaseRect;
        internal Rectangle albumCoverRect;
        internal Rectangle artistRect;
        internal Rectangle albumRect;

        protected override void OnPaint(PaintEventArgs e)
        {
            paint(e.Graphics, albumCaseImage, albumCaseRect, albumCoverRect, item.track.Length > 0 ? item.track : item.title);
            e.Graphics.DrawString(item.artist, textFont, textBrush, at(artistRect));
            e.Graphics.DrawString(item.album, textFont, textBrush, at(albumRect));
        }
    }
}
