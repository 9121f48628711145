using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// Borderless window that shows one bitmap over the video, sized to the bitmap like a layered
    /// window. Layered windows do not exist under Mono, so the bitmap is drawn over a key colour
    /// that Windows leaves see-through (TransparencyKey); where the key is not honoured (Mono on
    /// X11) the rest of the window shows as a near-black band.
    /// </summary>
    public class PerPixelAlphaForm : Form
    {
        // Near black, so that the soft edges blended with it read as a dark outline and black
        // text or shadow is not keyed out.
        private static readonly Color keyColor = Color.FromArgb(1, 2, 3);
        private Bitmap bitmap = new Bitmap(1, 1);

        public PerPixelAlphaForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            BackColor = keyColor;
            TransparencyKey = keyColor;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Shows a copy of the bitmap (the caller may dispose its own) and sizes the window to it.
        /// </summary>
        public void SetBitmap(Bitmap bitmap)
        {
            Bitmap old = this.bitmap;
            this.bitmap = new Bitmap(bitmap);
            old.Dispose();
            Size = this.bitmap.Size;
            Invalidate();
        }

        /// <summary>
        /// Shows the window without taking the focus, kept above the form whose handle is given,
        /// and above all other windows while topMost is true.
        /// </summary>
        public void ShowInactiveTopmost(int ownerHandle, bool topMost)
        {
            Form owner = Control.FromHandle(new IntPtr(ownerHandle)) as Form;
            if (owner != null && owner != Owner)
                Owner = owner;
            TopMost = topMost;
            if (!Visible)
                Show();
            // Mono gives a form that shows the focus, whatever ShowWithoutActivation says: it goes
            // back to the owner, whose keys would stop working otherwise.
            if (owner != null && ContainsFocus)
            {
                if (owner.ActiveControl != null)
                    owner.ActiveControl.Focus();
                else
                    owner.Focus();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(keyColor);
            e.Graphics.DrawImageUnscaled(bitmap, 0, 0);
        }
    }
}
