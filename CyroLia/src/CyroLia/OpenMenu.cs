/*
 * A Windows Forms user control that holds the images and rectangles for a background and for back,
 * forward and close buttons, each button in plain, H and P variants. Every image starts as a
 * 1-by-1 bitmap, so none is null until it is reassigned.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CyroLia {
    public class OpenMenu : UserControl {
        public OpenMenu() : base () {
            InitializeComponent();
		}

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Frees the component container only on an explicit dispose, when disposing is true, and
        /// not from a finalizer; the base control is disposed last.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #region Main Images and Rectangles
        internal System.Drawing.Image backImage = new Bitmap(1, 1);

        internal Rectangle backRect;
        internal Rectangle oldBackRect;

        internal Image backButtonImage = new Bitmap(1, 1);
        internal Rectangle backButtonRect;
        internal Image backButtonHImage = new Bitmap(1, 1);
        internal Rectangle backButtonHRect;
        internal Image backButtonPImage = new Bitmap(1, 1);
        internal Rectangle backButtonPRect;

        internal Image forwardButtonImage = new Bitmap(1, 1);
        internal Rectangle forwardButtonRect;
        internal Image forwardButtonHImage = new Bitmap(1, 1);
        internal Rectangle forwardButtonHRect;
        internal Image forwardButtonPImage = new Bitmap(1, 1);
        internal Rectangle forwardButtonPRect;

        internal Image closeImage = new Bitmap(1, 1);
        internal Rectangle closeRect;
        internal Image closeHImage = new Bitmap(1, 1);
        internal Rectangle closeHRect;
        internal Image closePImage = new Bitmap(1, 1);
        internal Rectangle closePRect;
        #endregion

        internal Image cImage = new Bitmap(1, 1);
        /// <summary>
        /// Creates the container that Dispose later frees, and makes the control scale with its
        /// font.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
