using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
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
    }
}
