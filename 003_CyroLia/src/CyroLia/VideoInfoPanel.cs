using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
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
    }
}
