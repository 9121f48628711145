using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// Split container whose splitter is painted with the skin's image, stretched over the
    /// splitter's rectangle.
    /// </summary>
    public class CustomSplitContainer : SplitContainer
    {
        internal Image image;

        public CustomSplitContainer()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image != null)
                e.Graphics.DrawImage(image, SplitterRectangle);
            else
                base.OnPaint(e);
        }
    }
}
