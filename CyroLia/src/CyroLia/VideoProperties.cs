/*
 * Draws a skinned video-adjustment panel with a close button, four horizontal bars for brightness,
 * hue, saturation and contrast, and their labels, and turns mouse input into values from 0 to 1
 * for each bar. All geometry is held as rectangles in a layout space whose origin is backRect;
 * painting and hit tests subtract backRect.X/Y to get control coordinates, except the close
 * button, which keeps its distance from the right edge. A left press on a bar sets that bar's
 * value, raises its event and sets a drag flag. Mouse moves then keep updating only the flagged
 * bar until MouseUp clears every flag. With no drag active, moves only update hover states of the
 * three buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyroLia
{
    public class VideoProperties : UserControl
    {
        /// <summary>
        /// Visual state of a skinned button; OnPaint picks the close image by this value.
        /// </summary>
        internal enum ButtonState
        {
            STANDARD,
            HOVER,
            PRESSED
        }

        /// <summary>
        /// Sets the labels, text colour and an 11-pixel Arial font used by every label in OnPaint.
        /// </summary>
        public VideoProperties()
        {
            this.InitializeComponent();
            // The control paints every pixel itself, skips background erasing and draws through a
            // back buffer, so repaints on drag do not flicker.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.Opaque | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            this.titleString = "Video adjustments";
            this.brightnessString = "Brightness";
            this.saturationString = "Saturation";
            this.contrastString = "Contrast";
            this.hueString = "Hue";
            this.textBrush = new SolidBrush(Color.FromArgb(0x89, 0x8f, 0xa2));
            this.textFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Each event is raised on every value change from a press or drag; the EventArgs carries
        /// no value, and the new fraction is in the matching procentage field.
        /// </summary>
        public event SaturationEventDelegate SaturationEvent;
        public event BrightnessEventDelegate BrightnessEvent;
        public event HueEventDelegate HueEvent;
        public event ContrastEventDelegate ContrastEvent;
        public delegate void SaturationEventDelegate(object sender, EventArgs e);
        public delegate void BrightnessEventDelegate(object sender, EventArgs e);
        public delegate void HueEventDelegate(object sender, EventArgs e);
        public delegate void ContrastEventDelegate(object sender, EventArgs e);

        IContainer components;
        /// <summary>
        /// Each image starts as a 1x1 bitmap, so OnPaint has a non-null image to draw while no
        /// other has been set.
        /// </summary>
        internal Image backImage = new Bitmap(1, 1);
        internal Image backButtonImage = new Bitmap(1, 1);
        internal Image backButtonHImage = new Bitmap(1, 1);
        internal Image backButtonPImage = new Bitmap(1, 1);
        internal Image forwardButtonImage = new Bitmap(1, 1);
        internal Image forwardButtonHImage = new Bitmap(1, 1);
        internal Image forwardButtonPImage = new Bitmap(1, 1);
        internal Image closeImage = new Bitmap(1, 1);
        internal Image closeHImage = new Bitmap(1, 1);
        internal Image closePImage = new Bitmap(1, 1);
        internal Image brightnessBarImage = new Bitmap(1, 1);
        internal Image brightnessHandleImage = new Bitmap(1, 1);
        internal Image hueBarImage = new Bitmap(1, 1);
        internal Image hueHandleImage = new Bitmap(1, 1);
        internal Image saturationBarImage = new Bitmap(1, 1);
        internal Image saturationHandleImage = new Bitmap(1, 1);
        internal Image contrastBarImage = new Bitmap(1, 1);
        internal Image contrastHandleImage = new Bitmap(1, 1);

        /// <summary>
        /// backRect is the panel's origin in layout space. Example: with backRect.X = 10, a bar at
        /// X = 50 is drawn and hit-tested at control X = 40.
        /// </summary>
        internal Rectangle backRect;
        internal Rectangle oldBackRect;
        internal Rectangle backButtonRect;
        internal Rectangle forwardButtonRect;
        internal Rectangle closeRect;
        internal Rectangle backButtonHRect;
        internal Rectangle forwardButtonHRect;
        internal Rectangle closeHRect;
        internal Rectangle backButtonPRect;
        internal Rectangle forwardButtonPRect;
        internal Rectangle closePRect;
        internal Rectangle brightnessBarRect;
        internal Rectangle brightnessHandleRect;
        internal Rectangle hueBarRect;
        internal Rectangle hueHandleRect;
        internal Rectangle saturationBarRect;
        internal Rectangle saturationHandleRect;
        internal Rectangle contrastBarRect;
        internal Rectangle contrastHandleRect;
        internal Rectangle brightnessTextRect;
        internal Rectangle hueTextRect;
        internal Rectangle saturationTextRect;
        internal Rectangle contrastTextRect;
        internal Rectangle titleTextRect;

        internal String titleString;
        internal String brightnessString;
        internal String hueString;
        internal String saturationString;
        internal String contrastString;

        /// <summary>
        /// Only closeState changes what OnPaint draws; the back and forward states are set by the
        /// mouse handlers.
        /// </summary>
        ButtonState forwardButtonState;
        ButtonState backButtonState;
        ButtonState closeState;

        /// <summary>
        /// Fraction along each bar. Each starts at 0.5, the midpoint, and press or drag sets it
        /// from the mouse X.
        /// </summary>
        internal double brightnessProcentage = 0.5;
        internal double hueProcentage = 0.5;
        internal double saturationProcentage = 0.5;
        internal double contrastProcentage = 0.5;

        /// <summary>
        /// Drag flags. MouseDown sets one when a left press lands on a bar, MouseMove checks them
        /// in the order contrast, brightness, hue, saturation, and MouseUp clears all four.
        /// </summary>
        bool saturationChange = false;
        bool brightnessChange = false;
        bool hueChange = false;
        bool contrastChange = false;

        Brush textBrush;
        Font textFont;

        /// <summary>
        /// Disposes the component container when disposing is true, then hands off to the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default 372x124 size and wires the mouse and resize handlers that drive the
        /// hover states, the values and repainting.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VideoProperties
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.RowHeader;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "VideoProperties";
            this.Size = new System.Drawing.Size(372, 124);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(VideoProperties_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(VideoProperties_MouseDown);
            this.Resize += new System.EventHandler(VideoProperties_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(VideoProperties_MouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Paints the background, close button, bars, value indicators and labels, all converted
        /// from layout space into control coordinates.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is stretched one pixel wider than the control so it reaches the right
            // edge.
            e.Graphics.DrawImage(this.backImage, 0, 0, (this.Width + 1), this.Height);
            // xpos is the right edge of backRect in layout space. Close X = Width - xpos +
            // closeRect.X keeps the button anchored to the right. Example: backRect 10..382,
            // closeRect.X = 360: at Width 372 it draws at 350, at Width 500 at 478.
            int xpos = backRect.X + backRect.Width;
            if (this.closeState == ButtonState.STANDARD)
                e.Graphics.DrawImage(this.closeImage, (this.Width - xpos) + this.closeRect.X, this.closeRect.Y - this.backRect.Y, this.closeRect.Width, this.closeRect.Height);
            else if (this.closeState == ButtonState.HOVER)
                e.Graphics.DrawImage(this.closeHImage, (this.Width - xpos) + this.closeHRect.X, this.closeHRect.Y - this.backRect.Y, this.closeHRect.Width, this.closeHRect.Height);
            else if (this.closeState == ButtonState.PRESSED)
                e.Graphics.DrawImage(this.closePImage, (this.Width - xpos) + this.closePRect.X, this.closePRect.Y - this.backRect.Y, this.closePRect.Width, this.closePRect.Height);

            e.Graphics.DrawImage(this.brightnessBarImage, brightnessBarRect.X - this.backRect.X, brightnessBarRect.Y - this.backRect.Y, this.brightnessBarRect.Width, this.brightnessBarRect.Height);
            e.Graphics.DrawImage(this.hueBarImage, hueBarRect.X - this.backRect.X, hueBarRect.Y - this.backRect.Y, this.hueBarRect.Width, this.hueBarRect.Height);
            e.Graphics.DrawImage(this.saturationBarImage, saturationBarRect.X - this.backRect.X, saturationBarRect.Y - this.backRect.Y, this.saturationBarRect.Width, this.saturationBarRect.Height);
            e.Graphics.DrawImage(this.contrastBarImage, contrastBarRect.X - this.backRect.X, contrastBarRect.Y - this.backRect.Y, this.contrastBarRect.Width, this.contrastBarRect.Height);

            // Brightness and contrast indicators are drawn as fills starting at the bar's left
            // edge with width scaled by the fraction. Example: bar width 200 at 0.5 draws 100
            // pixels wide.
            e.Graphics.DrawImage(this.brightnessHandleImage, brightnessBarRect.X - this.backRect.X, brightnessHandleRect.Y - this.backRect.Y, (int)(brightnessBarRect.Width * brightnessProcentage), this.brightnessHandleRect.Height);
            // The hue handle moves over the bar width minus its own width, so at 1.0 its right
            // edge meets the bar's right edge. Example: bar 200, handle 10, 0.5 gives an offset of
            // 95.
            e.Graphics.DrawImage(this.hueHandleImage, hueBarRect.X - this.backRect.X + ((int)((hueBarRect.Width - this.hueHandleRect.Width) * this.hueProcentage)), hueHandleRect.Y - this.backRect.Y, this.hueHandleRect.Width, this.hueHandleRect.Height);
            // The saturation handle's left edge is offset by the full bar width times the
            // fraction. Example: bar 200 at 0.5 gives an offset of 100.
            e.Graphics.DrawImage(this.saturationHandleImage, saturationBarRect.X - this.backRect.X + ((int)(saturationBarRect.Width * this.saturationProcentage)), saturationHandleRect.Y - this.backRect.Y, this.saturationHandleRect.Width, this.saturationHandleRect.Height);
            e.Graphics.DrawImage(this.contrastHandleImage, contrastBarRect.X - this.backRect.X, contrastHandleRect.Y - this.backRect.Y, (int)(contrastBarRect.Width * this.contrastProcentage), this.contrastHandleRect.Height);

            StringFormat sf = new StringFormat();
            // Labels too long for their rectangle end in an ellipsis instead of being clipped
            // mid-character.
            sf.Trimming = StringTrimming.EllipsisCharacter;

            // Each label box runs from its X to the control's right edge and is widened 1 pixel up
            // and 2 down. The title is also moved 20 pixels left of its layout X.
            Rectangle textRect = new Rectangle(this.titleTextRect.X - this.backRect.X - 20, this.titleTextRect.Y - this.backRect.Y - 1, this.Width - this.titleTextRect.X + this.backRect.X, this.titleTextRect.Height + 3);
            e.Graphics.DrawString(this.titleString, this.textFont, this.textBrush, textRect, sf);

            textRect = new Rectangle(this.contrastTextRect.X - this.backRect.X, this.contrastTextRect.Y - this.backRect.Y - 1, this.Width - this.contrastTextRect.X + this.backRect.X, this.contrastTextRect.Height + 3);
            e.Graphics.DrawString(this.contrastString, this.textFont, this.textBrush, textRect, sf);

            textRect = new Rectangle(this.saturationTextRect.X - this.backRect.X, this.saturationTextRect.Y - this.backRect.Y - 1, this.Width - this.saturationTextRect.X + this.backRect.X, this.saturationTextRect.Height + 3);
            e.Graphics.DrawString(this.saturationString, this.textFont, this.textBrush, textRect, sf);

            textRect = new Rectangle(this.hueTextRect.X - this.backRect.X, this.hueTextRect.Y - this.backRect.Y - 1, this.Width - this.hueTextRect.X + this.backRect.X, this.hueTextRect.Height + 3);
            e.Graphics.DrawString(this.hueString, this.textFont, this.textBrush, textRect, sf);

            textRect = new Rectangle(this.brightnessTextRect.X - this.backRect.X, this.brightnessTextRect.Y - this.backRect.Y - 1, this.Width - this.brightnessTextRect.X + this.backRect.X, this.brightnessTextRect.Height + 3);
            e.Graphics.DrawString(this.brightnessString, this.textFont, this.textBrush, textRect, sf);
            sf.Dispose();
        }

        /// <summary>
        /// Drops any button from HOVER back to STANDARD and leaves PRESSED untouched. Each change
        /// requests a repaint.
        /// </summary>
        private void resetStandard()
        {
            if (this.backButtonState == ButtonState.HOVER)
            {
                this.backButtonState = ButtonState.STANDARD;
                this.Invalidate();
            }
            if (this.forwardButtonState == ButtonState.HOVER)
            {
                this.forwardButtonState = ButtonState.STANDARD;
                this.Invalidate();
            }
            if (this.closeState == ButtonState.HOVER)
            {
                this.closeState = ButtonState.STANDARD;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Recomputes hover for a point in control coordinates. All hovers are cleared first, then
        /// at most one button is marked, checked in the order back, forward, close. A button
        /// already PRESSED keeps that state.
        /// </summary>
        internal void updateStates(Point e)
        {
            this.resetStandard();
            int xpos = backRect.X + backRect.Width;
            // Strict comparisons, so a point on the rectangle's border counts as outside.
            if ((backButtonRect.X - this.backRect.X < e.X) && (((backButtonRect.X - this.backRect.X) + backButtonRect.Width) > e.X) && ((backButtonRect.Y - this.backRect.Y) < e.Y) && (((backButtonRect.Y - this.backRect.Y) + backButtonRect.Height) > e.Y))
            {
                if (this.backButtonState != ButtonState.PRESSED)
                {
                    this.backButtonState = ButtonState.HOVER;
                }
                this.Invalidate();
            }
            else if ((this.forwardButtonRect.X - this.backRect.X < e.X) && (((this.forwardButtonRect.X - this.backRect.X) + this.forwardButtonRect.Width) > e.X) && ((this.forwardButtonRect.Y - this.backRect.Y) < e.Y) && (((this.forwardButtonRect.Y - this.backRect.Y) + this.forwardButtonRect.Height) > e.Y))
            {
                if (this.forwardButtonState != ButtonState.PRESSED)
                {
                    this.forwardButtonState = ButtonState.HOVER;
                }
                this.Invalidate();
            }
            else if (((this.Width - xpos) + this.closeRect.X < e.X) && ((((this.Width - xpos) + this.closeRect.X) + this.closeRect.Width) > e.X) && ((this.closeRect.Y - this.backRect.Y) < e.Y) && (((this.closeRect.Y - this.backRect.Y) + this.closeRect.Height) > e.Y))
            {
                if (this.closeState != ButtonState.PRESSED)
                {
                    this.closeState = ButtonState.HOVER;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// During a drag, updates only the bar whose flag is set. Without a drag, only hover states
        /// are refreshed.
        /// </summary>
        private void VideoProperties_MouseMove(object sender, MouseEventArgs e)
        {
            if (contrastChange)
            {
                // Moves outside the bar's horizontal span are ignored, so the value stays at the
                // last in-range position rather than snapping to 0 or 1. The vertical position is
                // not checked while dragging.
                if (contrastBarRect.X - backRect.X < e.X && contrastBarRect.X - backRect.X + contrastBarRect.Width > e.X)
                    if (e.Button == MouseButtons.Left)
                    {
                        // Converts mouse X into a fraction of the bar. Example: bar X = 50,
                        // backRect.X = 10, width 200, mouse X = 140 gives (140 - 50 + 10) / 200 =
                        // 0.5. The strict bounds keep the result between 0.005 and 0.995 for that
                        // bar.
                        this.contrastProcentage = (double)(e.X - contrastBarRect.X + this.backRect.X) / (double)contrastBarRect.Width;
                        this.Invalidate();
                        if (ContrastEvent != null)
                            this.ContrastEvent(this, new EventArgs());
                    }
            }
            else if (brightnessChange)
            {
                if (brightnessBarRect.X - backRect.X < e.X && brightnessBarRect.X - backRect.X + brightnessBarRect.Width > e.X)
                    if (e.Button == MouseButtons.Left)
                    {
                        this.brightnessProcentage = (double)(e.X - brightnessBarRect.X + this.backRect.X) / (double)brightnessBarRect.Width;
                        this.Invalidate();
                        if (BrightnessEvent != null)
                            this.BrightnessEvent(this, new EventArgs());
                    }
            }
            else if (hueChange)
            {
                if (hueBarRect.X - backRect.X < e.X && hueBarRect.X - backRect.X + hueBarRect.Width > e.X)
                    if (e.Button == MouseButtons.Left)
                    {
                        this.hueProcentage = (double)(e.X - hueBarRect.X + this.backRect.X) / (double)hueBarRect.Width;
                        this.Invalidate();
                        if (HueEvent != null)
                            this.HueEvent(this, new EventArgs());
                    }
            }
            else if (saturationChange)
            {
                if (saturationBarRect.X - backRect.X < e.X && saturationBarRect.X - backRect.X + saturationBarRect.Width > e.X)
                    if (e.Button == MouseButtons.Left)
                    {
                        this.saturationProcentage = (double)(e.X - saturationBarRect.X + this.backRect.X) / (double)saturationBarRect.Width;
                        this.Invalidate();
                        if (SaturationEvent != null)
                            this.SaturationEvent(this, new EventArgs());
                    }
            }
            else
                this.updateStates(new Point(e.X, e.Y));
        }

        /// <summary>
        /// Hit-tests the press in the order back, forward, close, hue, saturation, contrast,
        /// brightness, and acts on the first match only.
        /// </summary>
        private void VideoProperties_MouseDown(object sender, MouseEventArgs e)
        {
            int xpos = backRect.X + backRect.Width;
            if ((backButtonRect.X - this.backRect.X < e.X) && (((backButtonRect.X - this.backRect.X) + backButtonRect.Width) > e.X) && ((backButtonRect.Y - this.backRect.Y) < e.Y) && (((backButtonRect.Y - this.backRect.Y) + backButtonRect.Height) > e.Y))
            {
                if (this.backButtonState != ButtonState.PRESSED)
                {
                    this.backButtonState = ButtonState.HOVER;
                }
                this.Invalidate();
            }
            else if ((this.forwardButtonRect.X - this.backRect.X < e.X) && (((this.forwardButtonRect.X - this.backRect.X) + this.forwardButtonRect.Width) > e.X) && ((this.forwardButtonRect.Y - this.backRect.Y) < e.Y) && (((this.forwardButtonRect.Y - this.backRect.Y) + this.forwardButtonRect.Height) > e.Y))
            {
                if (this.forwardButtonState != ButtonState.PRESSED)
                {
                    this.forwardButtonState = ButtonState.HOVER;
                }

                this.Invalidate();
            }
            else if (((this.Width - xpos) + this.closeRect.X < e.X) && ((((this.Width - xpos) + this.closeRect.X) + this.closeRect.Width) > e.X) && ((this.closeRect.Y - this.backRect.Y) < e.Y) && (((this.closeRect.Y - this.backRect.Y) + this.closeRect.Height) > e.Y))
            {
                // A press on the close button hides the control right away, with no release
                // needed.
                this.Hide();
            }
            else if (hueBarRect.X - backRect.X < e.X && hueBarRect.X - backRect.X + hueBarRect.Width > e.X && hueBarRect.Y - backRect.Y < e.Y && hueBarRect.Y - backRect.Y + hueBarRect.Height > e.Y)
            {
                // A press on a bar with any other button returns without changing the value or
                // starting a drag.
                if (e.Button != MouseButtons.Left)
                    return;
                // Same mapping as in MouseMove, so the value jumps to the clicked position. The
                // drag flag then lets MouseMove follow the mouse from there.
                this.hueProcentage = (double)(e.X - hueBarRect.X + this.backRect.X) / (double)hueBarRect.Width;
                this.hueChange = true;
                this.Invalidate();
                if (HueEvent != null)
                    this.HueEvent(this, new EventArgs());
            }
            else if (saturationBarRect.X - backRect.X < e.X && saturationBarRect.X - backRect.X + saturationBarRect.Width > e.X && saturationBarRect.Y - backRect.Y < e.Y && saturationBarRect.Y - backRect.Y + saturationBarRect.Height > e.Y)
            {
                if (e.Button != MouseButtons.Left)
                    return;
                this.saturationProcentage = (double)(e.X - saturationBarRect.X + this.backRect.X) / (double)saturationBarRect.Width;
                this.saturationChange = true;
                this.Invalidate();
                if (SaturationEvent != null)
                    this.SaturationEvent(this, new EventArgs());
            }
            else if (contrastBarRect.X - backRect.X < e.X && contrastBarRect.X - backRect.X + contrastBarRect.Width > e.X && contrastBarRect.Y - backRect.Y < e.Y && contrastBarRect.Y - backRect.Y + contrastBarRect.Height > e.Y)
            {
                if (e.Button != MouseButtons.Left)
                    return;
                this.contrastProcentage = (double)(e.X - contrastBarRect.X + this.backRect.X) / (double)contrastBarRect.Width;
                this.contrastChange = true;
                this.Invalidate();
                if (ContrastEvent != null)
                    this.ContrastEvent(this, new EventArgs());
            }
            else if (brightnessBarRect.X - backRect.X < e.X && brightnessBarRect.X - backRect.X + brightnessBarRect.Width > e.X && brightnessBarRect.Y - backRect.Y < e.Y && brightnessBarRect.Y - backRect.Y + brightnessBarRect.Height > e.Y)
            {
                if (e.Button != MouseButtons.Left)
                    return;
                this.brightnessProcentage = (double)(e.X - brightnessBarRect.X + this.backRect.X) / (double)brightnessBarRect.Width;
                this.brightnessChange = true;
                this.Invalidate();
                if (BrightnessEvent != null)
                    this.BrightnessEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Layout depends on Width (right-anchored close, stretched background, label widths), so
        /// the whole control is repainted on every resize.
        /// </summary>
        private void VideoProperties_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Ends any drag, whatever button is released. Later moves go back to updating only hover
        /// states.
        /// </summary>
        private void VideoProperties_MouseUp(object sender, MouseEventArgs e)
        {
            contrastChange = false;
            saturationChange = false;
            brightnessChange = false;
            hueChange = false;
        }

    }
}
