using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    public class Equalizer : UserControl
    {
        internal Image backImage = new Bitmap(1, 1);
        internal Image closeImage = new Bitmap(1, 1);
        internal Image closeHImage = new Bitmap(1, 1);
        internal Image closePImage = new Bitmap(1, 1);
        internal Rectangle backRect;
        internal Rectangle closeRect;
        internal Rectangle closeHRect;
        internal Rectangle closePRect;
        internal Rectangle titleTextRect;
    }
}
