/*
 * Maps itemTotalNum rows, of which displayItemNum are visible, onto a pixel track with a 5-pixel
 * margin at top and bottom. init cuts the skin images, and drawScroller sets the counts and handle
 * geometry and enables drawing. After that, track clicks, handle drags and wheel notches each
 * become a signed row delta for updrawInfo. updrawInfo moves the start row and the handle, clamps
 * both and raises UpdateEvent. The public fields are the state that these paths share.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// Skinned vertical scrollbar that reports the first visible row through UpdateEvent. Nothing
    /// is painted until drawScroller is called with show set to true.
    /// </summary>
    public class ListScroller : UserControl
    {
        public delegate void UpdateInterfaceEvent(int index);
        public event UpdateInterfaceEvent UpdateEvent;

        /// <summary>
        /// Set only by drawScroller. While it is false, painting, track clicks and the wheel do
        /// nothing.
        /// </summary>
        public bool drScroller;
        public int scrollerHeight = 0;            //滚动条总高 
        public int scrollerHandleHeight = 0; //进度条高
        public int scrollerHandleStartY = 0;  //进度条初始位置
        public int displayStartItemIndex = 0; 
        public int itemTotalNum = 0;
        public int displayItemNum = 0;

        private System.ComponentModel.IContainer components;
        private bool handleMouseDown = false;
        /// <summary>
        /// The Y of the last drag step that moved at least one row. Each move measures from it, so
        /// sub-row movements accumulate instead of being lost.
        /// </summary>
        private int handleMouseDownLocPointY = 0;

        /// <summary>
        /// These 1x1 placeholders are replaced by init. Until then, painting draws the
        /// placeholders.
        /// </summary>
        public Image back = new Bitmap(1, 1);
        private Image tback = new Bitmap(1, 1);
        private Image bback = new Bitmap(1, 1);
        public Image handle = new Bitmap(1, 1);
        private Image thandle = new Bitmap(1, 1);
        private Image bhandle = new Bitmap(1, 1);

        public ListScroller()
        {            
            InitializeComponent();
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(ListScroller_MouseWheel);
        }

        /// <summary>
        /// Splits the track image into an 8-pixel top cap, an 8-pixel bottom cap and a middle of
        /// height minus 16. The handle parts are stored as given. A track image shorter than 16
        /// pixels makes the middle crop fail, and null is stored for it.
        /// </summary>
        public void init(Image back ,Image handle,Image handleTop,Image handleBottom)
        {
            tback = crop(back, back.Width, 8, 0, 0 );
            bback = crop(back, back.Width, 8, 0, back.Height-8);
            this.back = crop(back, back.Width, back.Height - 16, 0, 8);

            thandle = handleTop;
            bhandle = handleBottom;
            this.handle = handle;
        }

        /// <summary>
        /// Copies the rectangle (x, y, width, height) at 1:1 scale into a new 32bpp ARGB bitmap.
        /// Any exception, such as a zero or negative size, returns null instead, so callers must
        /// allow for that.
        /// </summary>
        public Image crop(Image image, int width, int height, int x, int y)
        {
            try
            {
                Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics gfx = Graphics.FromImage(bmp);
                gfx.InterpolationMode = InterpolationMode.NearestNeighbor;
                gfx.DrawImage(image, new Rectangle(0, 0, width, height), x, y, width, height, GraphicsUnit.Pixel);
                gfx.Dispose();
                return bmp;
            }
            catch (Exception)
            {
                return null;
            }   
        }

        /// <summary>
        /// Worked example: Height 138 gives a 128 px track. With 100 rows and 20 visible, the
        /// handle is 25 px (minimum 10). A start row of 40 gives 51 + 5 = 56. Since 56 + 25 ≤ 133,
        /// no pull-back is needed.
        /// </summary>
        public void drawScroller(int totalItemNum, int displayItemNum, int startItemIndex,bool show)
        {
            this.itemTotalNum = totalItemNum;
            this.displayItemNum = displayItemNum;
            this.displayStartItemIndex = startItemIndex;
            scrollerHeight = this.Height - 10;            
            scrollerHandleHeight = (int)(((double)displayItemNum / (double)totalItemNum) * scrollerHeight);
            if(scrollerHandleHeight<10)
                scrollerHandleHeight = 10;
            scrollerHandleStartY = (int)(((double)startItemIndex / (double)totalItemNum) * scrollerHeight)+5;
            if (scrollerHandleStartY + scrollerHandleHeight > this.Height-5)
                scrollerHandleStartY = this.Height - 5 - scrollerHandleHeight;

            this.drScroller = show;
            this.Invalidate();
        }

        /// <summary>
        /// The track is drawn as the top cap at y 5, the middle stretched from 13 to Height - 13,
        /// and the bottom cap ending at Height - 5.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {            
            if (!drScroller)
                return;
            Graphics gs = e.Graphics;
            gs.DrawImage(tback, 0, 5);
            gs.DrawImage(back, new Rectangle(0, 13, back.Width, this.Height - 26));
            gs.DrawImage(bback, 0, this.Height - 8-5);

            // A handle under 16 px cannot fit two 8 px caps, so each cap is squeezed to half the
            // handle height. Over 150 px, the middle is drawn as two stretched halves. Otherwise
            // one middle piece spans from start + 8, and the bottom cap overlaps its end.
            if (scrollerHandleHeight < 16)
            {
                gs.DrawImage(thandle, new Rectangle(0, scrollerHandleStartY, thandle.Width, scrollerHandleHeight / 2));
                gs.DrawImage(bhandle, new Rectangle(0, scrollerHandleStartY + scrollerHandleHeight / 2 - 1, thandle.Width, scrollerHandleHeight / 2));                
            }
            else
            {
                gs.DrawImage(thandle, 0, scrollerHandleStartY);
                if (scrollerHandleHeight > 150)
                {
                    gs.DrawImage(handle, new Rectangle(0, scrollerHandleStartY + 8, handle.Width, scrollerHandleHeight / 2));
                    gs.DrawImage(handle, new Rectangle(0, scrollerHandleStartY + scrollerHandleHeight / 2, handle.Width, scrollerHandleHeight / 2 - 3));
                }
                else
                {
                    gs.DrawImage(handle, new Rectangle(0, scrollerHandleStartY + 8, handle.Width, scrollerHandleHeight - 11));
                }
                gs.DrawImage(bhandle, 0, scrollerHandleStartY + scrollerHandleHeight-8);
            }

        }
//-------------------------滚动条事件处理开始--------------------------------
        private void ListScroller_MouseDown(object sender, MouseEventArgs e)
        {
            // A press inside the handle starts a drag. A press elsewhere on the track jumps toward
            // the click.
            if (e.X > 0 && e.X < this.back.Width && e.Y > scrollerHandleStartY && e.Y < scrollerHandleStartY + scrollerHandleHeight && drScroller)
            {
                handleMouseDown = true;
                handleMouseDownLocPointY = e.Y;
            }
            else if (e.X > 0 && e.X < this.back.Width && e.Y > 5 && e.Y < this.Height-5  && drScroller)
            {                
                // Pixels from the handle centre to the click, times rows per pixel. A positive
                // value (click above) moves up. For example, on a 128 px track with 100 rows, a
                // click 32 px above the centre gives 25 rows.
                int indexCh = (int)((scrollerHandleStartY + scrollerHandleHeight / 2 - e.Y) * ((double)itemTotalNum / (double)(this.Height - 10)));
                if (indexCh == 0)
                    return;
                updrawInfo(indexCh);    
            }
        }

        private void ListScroller_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !handleMouseDown)
                return;

            // Dragging down gives a negative delta, which updrawInfo subtracts, so the start row
            // grows.
            int indexCh = (int)((handleMouseDownLocPointY - e.Y) * ((double)itemTotalNum / (double)(this.Height - 10)));
            if (indexCh == 0)
                return;
            handleMouseDownLocPointY = e.Y;
            updrawInfo(indexCh);
        }

        private void ListScroller_MouseUp(object sender, MouseEventArgs e)
        {
            // Any button release ends a drag.
            handleMouseDown = false;
        }

        private void ListScroller_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // One wheel notch is 120 delta and scrolls one row. Wheel up is positive and lowers
            // the start row. Nothing scrolls before drawScroller has shown the scroller.
            int indexCh = (e.Delta / 120);
            if (indexCh == 0 || !drScroller)
                return;
            updrawInfo(indexCh);
        }

        /// <summary>
        /// Subtracts the delta from the start row and recomputes the handle Y in integer math. For
        /// example, row 50 on a 128 px track with 100 rows gives 64 + 5 = 69. It then repaints and
        /// reports the final row to UpdateEvent.
        /// </summary>
        private void updrawInfo(int indexCh)
        {
            displayStartItemIndex -= indexCh;

            scrollerHandleStartY = displayStartItemIndex * (scrollerHeight ) / itemTotalNum + 5;
            if (scrollerHandleStartY + scrollerHandleHeight > this.Height - 5)
                scrollerHandleStartY = this.Height - 5 - scrollerHandleHeight;
            // Clamping comes after the position is set, so at either end the row is limited to
            // 0..total-visible (0 when all rows fit) and the handle snaps exactly to the track end.
            if (displayStartItemIndex < 0)
            {
                displayStartItemIndex = 0;
                scrollerHandleStartY = 5;
            }
            else if (displayStartItemIndex + displayItemNum > itemTotalNum)
            {
                displayStartItemIndex = Math.Max(0, itemTotalNum - displayItemNum);
                scrollerHandleStartY = this.Height - 5 - scrollerHandleHeight;
            }
            this.Invalidate();
            if (UpdateEvent != null)
                UpdateEvent(displayStartItemIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering avoids flicker, since every scroll step invalidates the whole control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ListScroller
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "ListScroller";
            this.Size = new System.Drawing.Size(15, 138);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ListScroller_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ListScroller_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListScroller_MouseUp);
            this.ResumeLayout(false);

        }
    }
}
