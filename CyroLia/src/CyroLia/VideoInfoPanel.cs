using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// What video plays: the DVD case and cover, the title, summary and stats.
    /// </summary>
    public class VideoInfoPanel : InfoPanel
    {
        internal Image dvdCaseImage = new Bitmap(1, 1);
        internal Rectangle dvdCaseRect;
        internal Rectangle dvdCoverRect;
        internal Rectangle summaryRect;

        protected override void OnPaint(PaintEventArgs e)
        {
            paint(e.Graphics, dvdCaseImage, dvdCaseRect, dvdCoverRect, item.title);
            e.Graphics.DrawString(item.description, textFont, textBrush, at(summaryRect));
        }
    }
}
