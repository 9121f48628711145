/*
 * Draws a vertical slider whose thumb maps a bounded integer Value to a position on a bar, and
 * lets it be changed by dragging or by keys. Two transparent PictureBoxes supply the bar's and
 * thumb's bounds and the thumb's mouse events, while all drawing happens in EQSlider_Paint on the
 * control itself. The shared PercentValue field links the parts: the Value setter and the drag
 * handler each compute it, setSlideMarker turns it into the thumb's Y, and Paint uses it for the
 * progress fill. UpdateTracker sizes and centres both boxes after any size change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CyroLia
{
    public class EQSlider : UserControl
    {
        #region Variables
        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private PictureBox pbSlider;
        private ToolTip toolTip1;
        private PictureBox pbBar;
        /// <summary>
        /// Set false once a drag reaches Minimum or Maximum, which stops the drag reference oldY
        /// from following the cursor.
        /// </summary>
        private Boolean updateOld = true;
        private int dist, smallChange = 1, largeChange = 5, trackerValue = 50, trackerSize = 20;
        /// <summary>
        /// Screen Y positions of the cursor, used to turn mouse movement into a thumb offset while
        /// dragging.
        /// </summary>
        private int oldY, newY;
        private Point newLocation;
        /// <summary>
        /// PercentValue is the thumb position as 0 to 100 percent of the range, counted from the
        /// bottom; fraction is the same as 0 to 1 and is recomputed before each use.
        /// </summary>
        private decimal PercentValue, fraction;
        private Point aLoc;
        private Color outerColor = Color.DodgerBlue, innerColor = Color.LightBlue;
        private Color progressOuterColor = Color.OliveDrab, progressInnerColor = Color.LightGreen;
        private Boolean showProgress = true;
        private int maxValue = 100, minValue = 0;
        private LinearGradientBrush paintBrush;
        private Rectangle rec, thumbRect;
        /// <summary>
        /// True from mouse down to mouse up on the thumb, while the thumb is drawn
        /// semi-transparent.
        /// </summary>
        private Boolean trans;
        private Color thumbDark = Color.FromArgb(175, Color.DarkGray);
        private Color thumbLight = Color.FromArgb(175, Color.LightGray);
        private System.Drawing.Drawing2D.LinearGradientBrush brush;
        /// <summary>
        /// Backing delegate for the ValueChanged event.
        /// </summary>
        private System.EventHandler valueChanged;
        #endregion

        #region Properties

        [Description("Set trackbar's small change"),
        Category("Behavior"),
        DefaultValue(1)]
        public int SmallChange
        {
            get { return smallChange; }
            // Accepts only values between Minimum and Maximum inclusive, not a width of the range,
            // so with Minimum 10 a SmallChange of 5 throws.
            set { if ((value >= minValue) & (value <= maxValue)) smallChange = value; else throw new ArgumentOutOfRangeException("Value is outside appropriate range (min, max)"); this.Invalidate(); }
        }
        [Description("Set trackbar's large change"),
        Category("Behavior"),
        DefaultValue(5)]
        public int LargeChange
        {
            get { return largeChange; }
            // Same range rule as SmallChange; an out-of-range value throws and leaves the field
            // unchanged.
            set { if ((value >= minValue) & (value <= maxValue)) largeChange = value; else throw new ArgumentOutOfRangeException("Value is outside appropriate range (min, max)"); this.Invalidate(); }

        }
        [Description("Gets or sets the Value of the slider."),
        Category("Behavior"),
        DefaultValue(50)]
        public int Value
        {
            get { return trackerValue; }
            set
            {
                // An out-of-range value throws before any field changes, so the invalidation below
                // is reached only on success.
                if ((value >= minValue) & (value <= maxValue))
                {
                    trackerValue = value;
                    // Converts to a percentage of the range: with Minimum 20, Maximum 120 and
                    // value 70, (70 - 20) / 100 * 100 gives 50.
                    PercentValue = (((decimal)trackerValue - minValue) / ((decimal)maxValue - minValue)) * 100;
                    // The thumb is moved before handlers are called, so they see it already in
                    // place.
                    setSlideMarker();
                    if (valueChanged != null)
                        valueChanged(this, new EventArgs());
                }
                else
                    throw new ArgumentOutOfRangeException("Value is outside appropriate range (min, max)");
                this.Invalidate();
            }
        }

        [Description("Gets or sets the size of the tracker."),
         Category("Behavior"),
         DefaultValue(20)]
        public int TrackerSize
        {
            get { return trackerSize; }
            set
            {
                // No range check is made; the thumb becomes this wide and half as tall.
                trackerSize = value;
                UpdateTracker();
                // Refresh repaints at once instead of waiting for the next paint as Invalidate
                // does.
                this.Refresh();
            }
        }

        [Description("Gets or sets the width of the tracker."),
        Category("Behavior"),
        DefaultValue(10)]
        public int BarWidth
        {
            get { return pbBar.Width; }
            set
            {
                // The bar must be at least 2 pixels wide; UpdateTracker then widens the control if
                // the bar is wider than the thumb.
                if (value > 1) pbBar.Width = value; else throw new ArgumentOutOfRangeException("Value is outside appropriate range, make it > 1");
                UpdateTracker();
                this.Refresh();
            }
        }

        [Description("Set Slider thumb outer color"),
        Category("ColorSlider"),
        DefaultValue(typeof(Color), "DodgerBlue")]
        public Color OuterColor
        {
            get { return outerColor; }
            set { outerColor = value; this.Invalidate(); }
        }
        [Description("Set Slider thumb inner color"),
        Category("ColorSlider"),
        DefaultValue(typeof(Color), "LightBlue")]
        public Color InnerColor
        {
            get { return innerColor; }
            set { innerColor = value; this.Invalidate(); }
        }

        [Description("Set Slider thumb outer color"),
        Category("ColorSlider"),
        DefaultValue(typeof(Color), "OliveDrab")]
        public Color ProgressOuterColor
        {
            get { return progressOuterColor; }
            set { progressOuterColor = value; this.Invalidate(); }
        }
        [Description("Set Slider thumb inner color"),
        Category("ColorSlider"),
        DefaultValue(typeof(Color), "LightGreen")]
        public Color ProgressInnerColor
        {
            get { return progressInnerColor; }
            set { progressInnerColor = value; this.Invalidate(); }
        }

        [Description("Show the progress?"),
        Category("ColorSlider"),
        DefaultValue(true)]
        public bool ShowProgress
        {
            get { return showProgress; }
            set { showProgress = value; this.Invalidate(); }
        }

        [Description("Set Slider minimal point"),
        Category("ColorSlider"),
        DefaultValue(0)]
        public int Minimum
        {
            get { return minValue; }
            set
            {
                // Minimum must stay strictly below Maximum, so an equal value also throws.
                if (value < maxValue)
                {
                    minValue = value;
                    // A current Value left below the new Minimum is pulled up to it through the
                    // Value setter, which also moves the thumb.
                    if (Value < minValue)
                    {
                        Value = minValue;
                        if (valueChanged != null)
                            valueChanged(this, new EventArgs());
                    }
                }
                else
                    throw new ArgumentOutOfRangeException("Minimal value is greather than maximal one");
                this.Invalidate();
            }
        }

        [Description("Set Slider maximal point"),
        Category("ColorSlider"),
        DefaultValue(100)]
        public int Maximum
        {
            get { return maxValue; }
            set
            {
                // Maximum must stay strictly above Minimum; a current Value above the new Maximum
                // is pulled down to it.
                if (value > minValue)
                {
                    maxValue = value;
                    if (Value > maxValue)
                    {
                        Value = maxValue;
                        if (valueChanged != null)
                            valueChanged(this, new EventArgs());
                    }
                }
                else
                    throw new ArgumentOutOfRangeException("Maximal value is lower than minimal one");

                this.Invalidate();
            }
        }

        #endregion
        #region "Events Section"

        [Description("Event fires when the Value property changes"), Category("Action")]
        public event EventHandler ValueChanged { add { valueChanged += value; } remove { valueChanged -= value; } }
        #endregion

        #region Constructor
        public EQSlider()
        {
            InitializeComponent();
            // Runs while PercentValue is still zero, so the thumb first goes to the bottom of the
            // bar.
            UpdateTracker();
            // Places the thumb for the default Value, which the designer does not set.
            Value = trackerValue;
        }
        #endregion

        #region Methods

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pbSlider = new System.Windows.Forms.PictureBox();
            this.pbBar = new System.Windows.Forms.PictureBox();
            this.pbSlider = new System.Windows.Forms.PictureBox();
            this.pbBar = new System.Windows.Forms.PictureBox();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 76);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(40, 20);
            this.textBox1.TabIndex = 5;
            this.textBox1.Visible = false;
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 0;
            this.toolTip1.ShowAlways = true;
            // 
            // pbSlider
            // 
            this.pbSlider.BackColor = System.Drawing.Color.Transparent;
            this.pbSlider.Location = new System.Drawing.Point(0, 30);
            this.pbSlider.Name = "pbSlider";
            this.pbSlider.Size = new System.Drawing.Size(40, 20);
            this.pbSlider.TabIndex = 4;
            this.pbSlider.TabStop = false;
            this.pbSlider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbSlider_MouseDown);
            this.pbSlider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbSlider_MouseMove);
            this.pbSlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbSlider_MouseUp);
            // 
            // pbBar
            // 
            this.pbBar.BackColor = System.Drawing.Color.Transparent;
            this.pbBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbBar.Location = new System.Drawing.Point(15, 0);
            this.pbBar.Name = "pbBar";
            this.pbBar.Size = new System.Drawing.Size(10, 120);
            this.pbBar.TabIndex = 3;
            this.pbBar.TabStop = false;
            // 
            // EQSlider
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pbSlider);
            this.Controls.Add(this.pbBar);
            this.Name = "EQSlider";
            this.Size = new System.Drawing.Size(40, 120);
            this.Resize += new System.EventHandler(this.EQSlider_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EQSlider_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Stretches the bar to the control's height, makes the thumb trackerSize wide and half as
        /// tall, sets the control's width to the larger of bar and thumb, and centres both. With
        /// TrackerSize 20 and BarWidth 10 the control is 20 wide, the thumb is 20 by 10 at X -1 and
        /// the bar sits at X 5.
        /// </summary>
        private void UpdateTracker()
        {
            pbBar.Height = this.Height; pbSlider.Width = trackerSize;
            // Integer division, so an odd tracker size of 21 gives a height of 10.
            pbSlider.Height = pbSlider.Width / 2;

            if (BarWidth < TrackerSize)
                this.Width = TrackerSize;
            else
                this.Width = BarWidth;
            pbSlider.Location = new Point((this.Width - pbSlider.Width) / 2 - 1, pbSlider.Location.Y);
            pbBar.Location = new Point((this.Width - pbBar.Width) / 2, 0);
            // The thumb is placed again for the new bar and thumb sizes.
            setSlideMarker();
        }

        /// <summary>
        /// Drags the thumb by the cursor's vertical movement since oldY and derives Value from the
        /// new position. Cursor.Position gives screen coordinates, whereas e.Y is relative to the
        /// thumb, which moves with each step. trackerValue is written directly rather than through
        /// Value, so setSlideMarker is not run and the thumb stays where the cursor put it.
        /// </summary>
        private void pbSlider_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                newY = Cursor.Position.Y;
                newLocation = new Point(pbSlider.Location.X, pbSlider.Location.Y + (newY - oldY));


                // Keeps the thumb top between 0 and bar height less thumb height; with dist at
                // zero, a 120 bar and a 10 thumb, Y must lie in 0 to 110. Moves outside are
                // dropped, not clamped.
                if (newLocation.Y <= pbBar.Height + (dist - pbSlider.Height) && newLocation.Y > -1)
                {
                    pbSlider.Location = newLocation;
                    // The top of the track is 100 percent: Y 55 on a 110 track gives 100 - 50 =
                    // 50.
                    PercentValue = 100 - (((decimal)newLocation.Y / (decimal)(pbBar.Height - pbSlider.Height)) * 100);
                    // Maps the percentage back into the range and truncates: with Minimum 0 and
                    // Maximum 100, 50 percent gives 100 - 0.5 * 100 = 50.
                    trackerValue = (int)((decimal)maxValue - (((100 - PercentValue) / (decimal)100) * (decimal)(maxValue - minValue)));
                    updateOld = (trackerValue != Maximum && trackerValue != Minimum) ? true : false;
                    if (valueChanged != null)
                        valueChanged(this, new EventArgs());
                }
                // The reference follows the cursor even when a move was dropped, so movement past
                // the bar ends does not build up; after a limit value is hit it stops following
                // until a later move lands strictly inside the range.
                if (updateOld == true)
                    oldY = Cursor.Position.Y;
                this.Invalidate();
            }

        }

        /// <summary>
        /// Places the thumb top from PercentValue, the inverse of the drag formula: with a 120 bar,
        /// a 10 thumb and 50 percent, 120 - 55 - 10 gives 55; 100 percent gives 0 and 0 percent
        /// gives 110.
        /// </summary>
        private void setSlideMarker()
        {
            fraction = PercentValue / 100;
            aLoc = new Point(pbSlider.Location.X, (pbBar.Height) - (int)((decimal)(pbBar.Height - pbSlider.Height) * fraction) - (pbSlider.Height));
            pbSlider.Location = aLoc;
        }

        /// <summary>
        /// Draws the whole bar in the outer and inner colors, then, if ShowProgress is on, overlays
        /// the progress colors from about the thumb's middle down to the bar's bottom, and last the
        /// rounded thumb at pbSlider's bounds.
        /// </summary>
        private void EQSlider_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            fraction = PercentValue / 100;
            // Progress top, measured on the full bar height and raised by half the thumb: with a
            // 120 bar, a 10 thumb, dist at zero and 50 percent, 120 - 5 - 60 gives 55.
            aLoc = new Point(pbSlider.Location.X, (pbBar.Height) + (dist - pbSlider.Height / 2) - (int)((decimal)(pbBar.Height) * fraction));

            rec = pbBar.Bounds;
            applyVerBevel(g, rec, OuterColor, InnerColor);
            if (ShowProgress)
            {
                // Runs from that top to the bar's bottom, here a height of 120 - 55 = 65.
                rec = new Rectangle(pbBar.Bounds.X, aLoc.Y, pbBar.Width, pbBar.Height - aLoc.Y + dist);
                applyVerBevel(g, rec, ProgressOuterColor, ProgressInnerColor);
            }

            thumbRect = pbSlider.Bounds;
            // The thumb is drawn with alpha 175 while held and fully opaque otherwise.
            if (trans)
            {
                thumbDark = Color.FromArgb(175, Color.DarkGray);
                thumbLight = Color.FromArgb(175, Color.LightGray);
            }
            else
            {
                thumbDark = Color.DarkGray;
                thumbLight = Color.LightGray;
            }
            paintBrush = new LinearGradientBrush(thumbRect, thumbDark, thumbLight, LinearGradientMode.Horizontal);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = RoundRect(thumbRect.X, thumbRect.Y,
                                                            pbSlider.Bounds.Width, pbSlider.Bounds.Height, 2, 1))
            using (Pen pen = new Pen(Color.Black, 1))
            {
                g.FillPath(paintBrush, path);
                g.DrawPath(pen, path);
            }
            // A new brush is made on every paint, so it is released here.
            paintBrush.Dispose();
        }

        /// <summary>
        /// Fills rect as two mirrored horizontal gradients, outer to inner on the left half and
        /// inner back to outer on the right, so the middle is lightest. The right half starts 2
        /// pixels left of centre, overlapping the left one. Returns the Graphics it was given.
        /// </summary>
        public Graphics applyVerBevel(Graphics g, Rectangle rect, Color sColor, Color bColor)
        {
            brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                   new Rectangle(rect.X, rect.Y, rect.Width / 2, rect.Height)
                   , sColor, bColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            brush.GammaCorrection = true;
            g.FillRectangle(brush, new Rectangle(rect.X, rect.Y, rect.Width / 2, rect.Height));
            brush.Dispose();

            brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                   new Rectangle(rect.X + rect.Width / 2 - 2, rect.Y, rect.Width / 2, rect.Height)
                   , bColor, sColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            brush.GammaCorrection = true;
            g.FillRectangle(brush, new Rectangle(rect.X + rect.Width / 2 - 2, rect.Y, rec.Width / 2, rect.Height));
            brush.Dispose();

            return g;
        }
        /// <summary>
        /// Builds a closed rounded rectangle from four quarter arcs of diameter 2 * radius, taken
        /// clockwise from the top-left; the path joins successive arcs with straight edges and
        /// CloseFigure adds the last one. lw insets the left, right and bottom edges but not the
        /// top.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath RoundRect(int x, int y, int width,
                                                    int height, int radius, int lw)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

            int d = radius * 2;

            // With radius 2 each arc fits a 4 by 4 square; angles run 180 to 270 top-left, 270 to
            // 360 top-right, 0 to 90 bottom-right and 90 to 180 bottom-left.
            gp.AddArc(x + lw, y, d, d, 180, 90);
            gp.AddArc(x + width - d - lw, y, d, d, 270, 90);
            gp.AddArc(x + width - d - lw, y + height - d - lw, d, d, 360, 90);
            gp.AddArc(x + lw, y + height - d - lw, d, d, 90, 90);
            gp.CloseFigure();

            return gp;
        }

        /// <summary>
        /// Keeps the bar as tall as the control and the thumb placed for the new size.
        /// </summary>
        private void EQSlider_Resize(object sender, EventArgs e)
        {
            UpdateTracker();
        }

        /// <summary>
        /// Applies a key to Value: Page Up and Page Down step by LargeChange, Up or Right and Left
        /// or Down by SmallChange, End and Home jump to the limits, and other keys are ignored.
        /// Steps go through the throwing Value setter and the catch clamps instead: from 98 with
        /// LargeChange 5, 103 throws and Value becomes Maximum.
        /// </summary>
        public void KeyWasPressed(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.PageUp:
                    try { Value += largeChange; }
                    catch { Value = Maximum; }
                    break;
                case Keys.PageDown:
                    try { Value -= largeChange; }
                    catch { Value = Minimum; }
                    break;
                case Keys.End:
                    Value = Maximum;
                    break;
                case Keys.Home:
                    Value = Minimum;
                    break;
                case Keys.Left:
                case Keys.Down:
                    try { Value -= smallChange; }
                    catch { Value = Minimum; }
                    break;
                case Keys.Up:
                case Keys.Right:
                    try { Value += smallChange; }
                    catch { Value = Maximum; }
                    break;
            }
        }

        /// <summary>
        /// Marks the arrow keys as input keys, which WinForms otherwise uses for focus navigation,
        /// so they reach this control's key events; masking with Keys.KeyCode lets an arrow with
        /// Shift or Ctrl count too.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                    return true;
                case Keys.Up:
                    return true;
                case Keys.Right:
                    return true;
                case Keys.Down:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }
        #endregion

        /// <summary>
        /// Starts a drag: marks the thumb as held and takes focus so keys apply to this slider.
        /// </summary>
        private void pbSlider_MouseDown(object sender, MouseEventArgs e)
        {
            trans = true;
            // The drag is measured from where it starts.
            oldY = Cursor.Position.Y;
            this.Focus();
        }

        /// <summary>
        /// Ends the drag and repaints so the thumb is drawn opaque again.
        /// </summary>
        private void pbSlider_MouseUp(object sender, MouseEventArgs e)
        {
            trans = false;
            this.Invalidate();
            this.Focus();
        }
    }
}
