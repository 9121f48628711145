/*
 * Builds one gain slider for each entry in centers and lays them out in fixed 48 px columns. The
 * layout runs once at construction and again on every resize, and the frequency labels are painted
 * below the sliders. The close button moves through STANDARD, HOVER and PRESSED in the panel's own
 * mouse handlers, and the panel hides itself when the button is released over it. Key presses on a
 * slider are routed back to that slider's KeyWasPressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// Skinned equalizer panel: one EQSlider a band (gain -15..15 dB), the band's frequency under
    /// it, the title and a close button placed from the skin rectangles as in SubsPanel, the close
    /// button keeping its distance from the right border.
    /// </summary>
    public class Equalizer : UserControl
    {
        /// <summary>
        /// Unlike ControlPanel's version, this enum has no activated states.
        /// </summary>
        internal enum ButtonState
        {
            STANDARD = 0,
            HOVER = 1,
            PRESSED = 2
        }

        // Centre frequencies (Hz) of the bands.
        internal static readonly float[] centers = { 80, 170, 310, 600, 1000, 3000, 6000, 12000, 14000, 16000 };

        internal Image backImage = new Bitmap(1, 1);
        internal Image closeImage = new Bitmap(1, 1);
        internal Image closeHImage = new Bitmap(1, 1);
        internal Image closePImage = new Bitmap(1, 1);
        internal Rectangle backRect;
        internal Rectangle closeRect;
        internal Rectangle closeHRect;
        internal Rectangle closePRect;
        internal Rectangle titleTextRect;

        /// <summary>
        /// Sized from centers, so a band added there gets a slider, a column and a label.
        /// </summary>
        internal EQSlider[] sliders = new EQSlider[centers.Length];
        internal string titleString = "Equalizer";

        ButtonState closeState = ButtonState.STANDARD;
        private Brush textBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
        private Font textFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);

        // The sliders start this far from the top and leave room for the labels under them.
        const int slidersTop = 30, labelHeight = 18, bandWidth = 48;

        public Equalizer()
        {
            BackgroundImageLayout = ImageLayout.Stretch;
            DoubleBuffered = true;
            for (int i = 0; i < sliders.Length; i++)
            {
                EQSlider slider = new EQSlider();
                slider.Minimum = -15;
                slider.Maximum = 15;
                slider.Value = 0;
                slider.BackColor = Color.Transparent;
                // EQSlider leaves its keys to its owner.
                slider.KeyDown += new KeyEventHandler(slider_KeyDown);
                sliders[i] = slider;
                Controls.Add(slider);
            }
            // Setting Size raises Resize, which lays the sliders out. The explicit call to
            // layoutSliders below still runs if that size equals the current one.
            Size = new Size(704, 160);
            MouseDown += new MouseEventHandler(Equalizer_MouseDown);
            MouseUp += new MouseEventHandler(Equalizer_MouseUp);
            MouseMove += new MouseEventHandler(Equalizer_MouseMove);
            Resize += new EventHandler(Equalizer_Resize);
            layoutSliders();
        }

        private void slider_KeyDown(object sender, KeyEventArgs e)
        {
            ((EQSlider)sender).KeyWasPressed(e);
        }

        private void Equalizer_Resize(object sender, EventArgs e)
        {
            layoutSliders();
            Invalidate();
        }

        private void layoutSliders()
        {
            for (int i = 0; i < sliders.Length; i++)
            {
                // Example: at height 160 a slider is 160 - 30 - 18 = 112 px tall. It never gets
                // shorter than 20 px.
                sliders[i].Height = Math.Max(20, Height - slidersTop - labelHeight);
                // Each slider is centred in its 48 px column after a 24 px margin. For band 2 with
                // a 20 px wide slider, x is 24 + 96 + 14 = 134.
                sliders[i].Location = new Point(24 + i * bandWidth + (bandWidth - sliders[i].Width) / 2, slidersTop);
            }
        }

        // The close button in the panel, placed from the right edge as the skin places it.
        private Rectangle closeBounds()
        {
            int backRight = backRect.X + backRect.Width;
            // Example: with backRect at x 0 and 700 wide, a 704 px panel and closeRect.X 680, the
            // button sits at x 684.
            return new Rectangle(Width - backRight + closeRect.X, closeRect.Y - backRect.Y, closeRect.Width, closeRect.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int backRight = backRect.X + backRect.Width;
            // The hover and pressed images are placed from their own rectangles the same way. Hit
            // tests always use closeBounds.
            if (closeState == ButtonState.STANDARD)
                e.Graphics.DrawImage(closeImage, closeBounds());
            else if (closeState == ButtonState.HOVER)
                e.Graphics.DrawImage(closeHImage, Width - backRight + closeHRect.X, closeHRect.Y - backRect.Y, closeHRect.Width, closeHRect.Height);
            else
                e.Graphics.DrawImage(closePImage, Width - backRight + closePRect.X, closePRect.Y - backRect.Y, closePRect.Width, closePRect.Height);

            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            // The title's box starts 20 px left of its skin place and reaches the panel's right
            // edge, and a title that does not fit ends in an ellipsis.
            Rectangle rect = new Rectangle(titleTextRect.X - backRect.X - 20, titleTextRect.Y - backRect.Y - 1, Width - titleTextRect.X + backRect.X, titleTextRect.Height + 3);
            e.Graphics.DrawString(titleString, textFont, textBrush, rect, stringFormat);

            // the band's frequency centred under its slider
            stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            for (int i = 0; i < sliders.Length; i++)
            {
                // 1000 and above are shown in thousands: 1000 becomes "1K", 12000 becomes "12K",
                // and 80 stays "80".
                string text = centers[i] >= 1000 ? (centers[i] / 1000) + "K" : centers[i].ToString();
                e.Graphics.DrawString(text, textFont, textBrush, new RectangleF(24 + i * bandWidth, sliders[i].Bottom + 2, bandWidth, labelHeight), stringFormat);
            }
        }

        private void Equalizer_MouseDown(object sender, MouseEventArgs e)
        {
            if (closeBounds().Contains(e.Location))
            {
                closeState = ButtonState.PRESSED;
                Invalidate(closeBounds());
            }
        }

        // The panel closes when the pressed close button is let go over it.
        private void Equalizer_MouseUp(object sender, MouseEventArgs e)
        {
            // Checked before the reset, so releasing away from the button only clears its pressed
            // state.
            bool close = closeState == ButtonState.PRESSED && closeBounds().Contains(e.Location);
            closeState = ButtonState.STANDARD;
            Invalidate(closeBounds());
            if (close)
                Hide();
        }

        private void Equalizer_MouseMove(object sender, MouseEventArgs e)
        {
            ButtonState state = closeBounds().Contains(e.Location) ? ButtonState.HOVER : ButtonState.STANDARD;
            // While the button is PRESSED, moves leave it pressed. Otherwise it repaints only when
            // the hover state actually changes.
            if (closeState != ButtonState.PRESSED && state != closeState)
            {
                closeState = state;
                Invalidate(closeBounds());
            }
        }
    }
}
