/*
 * Draws a scrolling playlist of Item rows with GDI+ and turns mouse input into selection,
 * playback, scrolling and drag reordering. The host calls drawPlayList to size the control and set
 * the first visible row. Until then displayNum is zero and hit testing finds no row. Mouse
 * handlers map a y coordinate to an item through currentIndex. They then update the selected or
 * playing flags, swap two items after a drag, or shift currentStartIndex, and report back through
 * PlayEvent, AddEvent, ChangeListEvent and UpdateEvent. OnPaint reads the same itemArray,
 * currentStartIndex and drag fields to draw the visible rows and the drop marker.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Collections;

#endregion

namespace CyroLia
{
	[System.ComponentModel.DesignerCategory("Code")]
	public class PlaylistGDI : System.Windows.Forms.UserControl
	{
		public delegate void PlayEventDelegate(object sender,EventArgs e);
        public delegate void AddEventDelegate(object sender, EventArgs e);
        /// <summary>
        /// Every call in this class passes -1 as the index.
        /// </summary>
        public delegate void UpdateInterfaceEvent(int index);
        /// <summary>
        /// Receives the two positions whose items were swapped after a drag, source first.
        /// </summary>
        public delegate void ChangeListDelegate(int startIndex, int endIndex);
        public event PlayEventDelegate PlayEvent;
        public event AddEventDelegate AddEvent;
        public event UpdateInterfaceEvent UpdateEvent;
        public event ChangeListDelegate ChangeListEvent;
        /// <summary>
        /// playImage and selectImage are stretched behind playing and selected rows. Both must be
        /// set before any row is playing or selected, or painting ends in the catch block.
        /// </summary>
        public Image playImage = null;
        public Image selectImage = null;
        /// <summary>
        /// Width in pixels of the right-hand time column for rows without an image.
        /// </summary>
        internal int timeColumnWidth = 50;
        /// <summary>
        /// Reading gives the position of the first item flagged as playing, or -1. Setting clears
        /// every flag and marks one item. A negative value or an empty list leaves the flags
        /// unchanged, a value at or past Count throws from the list indexer, and no repaint is
        /// requested.
        /// </summary>
        public int playingIndex
        {
            get
            {
                int s_Playing = -1;
                for (int i = 0; i < this.itemArray.Count; i++)
                {
                    if (itemArray[i].playing == true)
                    {
                        s_Playing = i;
                        break;
                    }
                }
                return s_Playing;
            }
            set
            {
                if ((value >= 0) && (itemArray.Count > 0))
                {
                    for (int i = 0; i < itemArray.Count; i++)
                        itemArray[i].playing = false;
                    itemArray[value].playing = true;
                }
            }
        }
        /// <summary>
        /// Builds a new list of the selected items in list order. It writes each one's current
        /// position into its Index as it goes, so the returned items carry positions valid for the
        /// current order.
        /// </summary>
        public ArrayList SelectedItems
        {
            get
            {
                ArrayList selectedItem = new ArrayList();
                for (int i = 0; i < itemArray.Count; i++)
                {
                    if (itemArray[i].selected)
                    {
                        itemArray[i].Index = i;
                        selectedItem.Add(itemArray[i]);
                    }
                }
                return selectedItem;
            }
        }
        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it show on the next
        /// paint.
        /// </summary>
        internal List<Item> Items
        {
            get
            {
                return this.itemArray;
            }
        }
        /// <summary>
        /// Position in itemArray of the top visible row, changed by drawPlayList, the mouse wheel
        /// and drag scrolling.
        /// </summary>
        private int currentStartIndex = 0;
        /// <summary>
        /// Row under the pointer during a drag, or -1 when the pointer is over no row.
        /// </summary>
        internal int moveEndIndex = -1;
        /// <summary>
        /// Number of whole rows that fit, computed only in drawPlayList and 0 until that runs.
        /// </summary>
        private int displayNum;
        /// <summary>
        /// Set once the pointer has passed over a row other than the drag source; it gates both the
        /// drop marker and the swap on release.
        /// </summary>
        private bool dragShow;
        private int dragFromIndex = -1;        
        private int rowHeight = 17;
        internal List<Item> itemArray = new List<Item>();
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;

		public PlaylistGDI()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The wheel handler is attached here; the click, press, move and release handlers are
            // attached in InitializeComponent.
            this.MouseWheel += new MouseEventHandler(this.PlaylistGDI_MouseWheel);
		}

        private void PlaylistGDI_MouseWheel(object sender, MouseEventArgs e)
        {
            this.mousewheel(e.Delta);
        }
        /// <summary>
        /// The event is copied to a local before the null check, so a handler removed between check
        /// and call cannot cause a null invocation.
        /// </summary>
        private void sendPlayEvent()
        {
            PlayEventDelegate ev = PlayEvent;
            if (ev != null)
                ev(this, new EventArgs());
        }
        private void sendAddEvent()
        {
            AddEventDelegate ev = AddEvent;
            if (ev != null)
                ev(this, new EventArgs());
        }
        /// <summary>
        /// Each row is drawn in one of three styles, checked in order. A playing row gets playImage
        /// behind black text, and a selected row gets selectImage behind text in the item's color.
        /// Any other row gets only text in its color. Playing wins when both flags are set. Any
        /// exception is shown in a message box with its stack trace instead of propagating.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Stretched row backgrounds are scaled by nearest neighbour, without smoothing.
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                Graphics grp = e.Graphics;
                using (Brush drawBrush = new SolidBrush(Color.FromArgb(0, 0, 0)))
                {
                    Brush playBrush = new SolidBrush(System.Drawing.Color.Silver);
                    string str;
                    StringFormat format = new StringFormat();
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    StringFormat format2 = new StringFormat();
                    format2.Trimming = StringTrimming.EllipsisCharacter;
                    format2.Alignment = StringAlignment.Far;
                    ImageAttributes im = new ImageAttributes();
                    int timewidth = timeColumnWidth;
                    Rectangle rect2 = new Rectangle(0, 0, 1, 1); //Download counter
                    Rectangle rect3 = new Rectangle(0, 0, 1, 1); //Rating
                    Rectangle rect4 = new Rectangle(0, 0, 1, 1); //Trackname
                    Font myfont = new Font("Arial", 8.0F);
                    // Rows are drawn from currentStartIndex while the whole row still fits, so a
                    // partial row at the bottom is never drawn. With Height 138 and rowHeight 17,
                    // at most 8 rows are shown.
                    for (int i = this.currentStartIndex; (i < this.itemArray.Count) && (((i - this.currentStartIndex) + 1) * this.rowHeight <= this.Height); i++)
                    {
                        // A new brush per row carries that item's color, such as those
                        // markPositions assigns, and is disposed at the end of the iteration.
                        Brush timeBrush = new System.Drawing.SolidBrush(this.itemArray[i].color);
                        Rectangle rect1;
                        Rectangle rect;
                        if (this.itemArray[i].image != null)
                        {
                            // Rows with an image start the artist 24 pixels in, leaving room for
                            // the icon drawn at x = 3. Downloads, rating and title follow at fixed
                            // offsets of 100 pixels each; artist and downloads are trimmed at the next
                            // column.
                            rect = new Rectangle(24, (i - this.currentStartIndex) * this.rowHeight, 100, 14);
                            // The time box starts 39 pixels from the right edge and is 36 wide,
                            // leaving a 3 pixel margin.
                            rect1 = new Rectangle(this.Width - 39, (i - this.currentStartIndex) * this.rowHeight, 36, 14);
                            rect2 = new Rectangle(124, (i - this.currentStartIndex) * this.rowHeight, 100, 14);
                            rect3 = new Rectangle(224, (i - this.currentStartIndex) * this.rowHeight, this.Width - 3, 14);
                            rect4 = new Rectangle(324, (i - this.currentStartIndex) * this.rowHeight, this.Width - 3, 14);
                        }
                        else
                        {
                            // Rows without an image split the width between the artist text and a
                            // timeColumnWidth pixel time column on the right.
                            rect = new Rectangle(5, (i - this.currentStartIndex) * this.rowHeight, (this.Width - timewidth) - 1, 14);
                            rect1 = new Rectangle(this.Width - timewidth, (i - this.currentStartIndex) * this.rowHeight, timewidth - 3, 14);
                        }
                        if (this.itemArray[i].playing == true)
                        {                            
                            // The background is inset 3 pixels on each side and fills the full row
                            // height, while the text boxes are 14 high.
                            grp.DrawImage(this.playImage, 3, (i - this.currentStartIndex) * this.rowHeight, this.Width-6, this.rowHeight);
                            grp.DrawString(this.itemArray[i].artist, myfont, drawBrush, rect, format);
                            grp.DrawString(this.itemArray[i].time, myfont, drawBrush, rect1, format2);
                            if (this.itemArray[i].image != null)
                            {
                                // The icon is drawn at its own size, 3 pixels below the row top.
                                grp.DrawImage(this.itemArray[i].image, 3, (i - this.currentStartIndex) * this.rowHeight + 3);
                                grp.DrawString(this.itemArray[i].downloads, myfont, drawBrush, rect2, format);
                                grp.DrawString(this.itemArray[i].rating, myfont, drawBrush, rect3, format);
                                grp.DrawString(this.itemArray[i].trackTitle, myfont, drawBrush, rect4, format);
                            }

                        }
                        else if (this.itemArray[i].selected == true)
                        {
                            grp.DrawImage(this.selectImage, 3, (i - this.currentStartIndex) * this.rowHeight, this.Width-6, this.rowHeight);
                            grp.DrawString(this.itemArray[i].artist, myfont, timeBrush, rect, format);
                            grp.DrawString(this.itemArray[i].time, myfont, timeBrush, rect1, format2);
                            if (this.itemArray[i].image != null)
                            {
                                grp.DrawString(this.itemArray[i].downloads, myfont, timeBrush, rect2, format);
                                grp.DrawString(this.itemArray[i].rating, myfont, timeBrush, rect3, format);
                                grp.DrawImage(this.itemArray[i].image, 3, (i - this.currentStartIndex) * this.rowHeight + 3);
                                grp.DrawString(this.itemArray[i].trackTitle, myfont, timeBrush, rect4, format);
                            }

                        }
                        else
                        {
                            grp.DrawString(this.itemArray[i].artist, myfont, timeBrush, rect, format);
                            grp.DrawString(this.itemArray[i].time, myfont, timeBrush, rect1, format2);
                            if (this.itemArray[i].image != null)
                            {
                                grp.DrawString(this.itemArray[i].downloads, myfont, timeBrush, rect2, format);
                                grp.DrawString(this.itemArray[i].rating, myfont, timeBrush, rect3, format);
                                grp.DrawImage(this.itemArray[i].image, 3, (i - this.currentStartIndex) * this.rowHeight + 3);
                                grp.DrawString(this.itemArray[i].trackTitle, myfont, timeBrush, rect4, format);
                            }

                        }

                        timeBrush.Dispose();
                    }
                    // The 2 pixel marker goes above the target row when dragging upward and below
                    // it when dragging downward. With currentStartIndex 0 and a drag from row 5,
                    // target 2 puts it at y = 34 and target 7 at y = 136.
                    if (this.dragShow)
                    {
                        if (this.moveEndIndex < this.dragFromIndex)
                            grp.FillRectangle(playBrush, 0, (this.moveEndIndex - this.currentStartIndex) * this.rowHeight, this.Width, 2);
                        else
                            grp.FillRectangle(playBrush, 0, (this.moveEndIndex - this.currentStartIndex + 1) * this.rowHeight, this.Width, 2);
                    }
                    playBrush.Dispose();
                    format.Dispose();
                    format2.Dispose();
                    im.Dispose();
                    myfont.Dispose();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + "\n" + exception.StackTrace);
            }
        }
        /// <summary>
        /// Only the left button selects. Holding Ctrl alone, with no other modifier, toggles the
        /// clicked row and keeps the rest. Any other click clears all selections and selects just
        /// that row, and a click outside the rows changes nothing.
        /// </summary>
        private void mouseSelect(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            int s_Index = this.currentIndex(e.Y);
            if (s_Index < 0 || s_Index >= itemArray.Count)
                return;
            if (Control.ModifierKeys == Keys.Control && s_Index > -1)
                this.itemArray[s_Index].selected = !this.itemArray[s_Index].selected;
            else
            {
                if (s_Index > -1)
                {
                    for (int i = 0; i < this.itemArray.Count; i++)
                        this.itemArray[i].selected = false;
                    if (s_Index < this.itemArray.Count)
                    {
                        this.itemArray[s_Index].selected = true;

                    }
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Scans only the visible rows and returns the absolute position in itemArray, or -1 when y
        /// lies outside them. With currentStartIndex 10, y = 40 falls in the band from 34 up to 51
        /// and yields 12.
        /// </summary>
        private int currentIndex(int eY)
        {
            int currenindex = -1;
            for (int i = this.currentStartIndex; (i < this.itemArray.Count) && (i < (this.currentStartIndex + this.displayNum)); i++)
            {
                // The top edge is included and the bottom edge excluded. With rowHeight 17, y = 0
                // belongs to the first visible row and y = 17 to the second.
                if ((eY >= ((i - this.currentStartIndex) * this.rowHeight)) && (eY < ((i - this.currentStartIndex + 1) * this.rowHeight)))
                {
                    return i;
                }
            }
            return currenindex;
        }
        /// <summary>
        /// A left double-click marks the row under the pointer as playing and raises PlayEvent.
        /// </summary>
        private void PlaylistGDI_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            setPlaying(e.Location);
        }
        private void PlaylistGDI_MouseDown(object sender, MouseEventArgs e)
        {
            // dragFromIndex records the row under the press as the drag source. It stays -1 for
            // clicks on empty space, which MouseMove and MouseUp then ignore.
            this.dragFromIndex = this.currentIndex(e.Y);
            if (this.dragFromIndex < 0)
                return;
            // For a left press the row is selected here, so the dragged row is already highlighted
            // when the drag starts.
            mouseSelect(e);
        }
        private void PlaylistGDI_MouseUp(object sender, MouseEventArgs e)
        {
            if ((e.Button != MouseButtons.Left) || (this.dragFromIndex == -1))
                return;
            this.Cursor = Cursors.Default;
            // A swap needs a valid target, different from the source, and a drag that showed the
            // marker. The two items trade places and nothing else moves: dragging from 0 to 2 in A
            // B C D gives C B A D.
            if ((this.moveEndIndex != -1) && (this.moveEndIndex != this.dragFromIndex) && this.dragShow)
            {
                Item item = this.itemArray[this.moveEndIndex];
                this.itemArray[this.moveEndIndex] = this.itemArray[this.dragFromIndex];
                this.itemArray[this.dragFromIndex] = item;
                ChangeListDelegate ev = ChangeListEvent;
                if (ev != null)
                    ev(this.dragFromIndex, this.moveEndIndex);
                UpdateInterfaceEvent ev2 = UpdateEvent;
                if (ev2 != null)
                    ev2(-1);
            }
            // dragShow and dragFromIndex are reset whether or not a swap happened.
            this.dragShow = false;
            this.dragFromIndex = -1;
        }
        /// <summary>
        /// Runs while the left button is held after a press on a row. Over another row it switches
        /// to the hand cursor and shows the marker. Over no row it scrolls one step: up when y is
        /// at or above the top edge, otherwise down if rows remain below. It calls no Invalidate
        /// itself.
        /// </summary>
        private void PlaylistGDI_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button != MouseButtons.Left) || (this.dragFromIndex == -1))
                return;
            this.moveEndIndex = this.currentIndex(e.Y);
            // Hovering back over the source row returns before UpdateEvent; every other path
            // raises it.
            if (this.moveEndIndex == this.dragFromIndex)
                return;
            if (this.moveEndIndex != -1)
            {
                this.Cursor = Cursors.Hand;
                this.dragShow = true;
            }
            else if (e.Y <= 0)
            {
                if (this.currentStartIndex > 0)
                {
                    this.currentStartIndex--;
                }
            }
            else if ((this.currentStartIndex + this.displayNum) < this.itemArray.Count)
            {
                this.currentStartIndex++;
            }
            UpdateInterfaceEvent ev = UpdateEvent;
            if (ev != null)
                ev(-1);
        }
        /// <summary>
        /// Works like setPlaying but raises AddEvent: the row under the point becomes the only
        /// playing item. A point over no row changes no flags and only repaints.
        /// </summary>
        internal void setAdding(Point point)
        {
            int index = this.currentIndex(point.Y);
            if (index > -1)
            {
                for (int i = 0; i < this.itemArray.Count; i++)
                    this.itemArray[i].playing = false;
                if (index < this.itemArray.Count)
                {
                    this.itemArray[index].playing = true;
                    this.sendAddEvent();
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// A negative scrollerStartIndex keeps the current start. The start is then pulled back so
        /// the last page is full. With 20 items, 8 rows and a requested start of 15, 20 - 15 = 5 is
        /// less than 8, so the start becomes 12. With 5 items it would be -3 and is raised to 0.
        /// </summary>
        public int[] drawPlayList(int scrollerStartIndex, int kanListWidth, int listConWidth)
        {
            // Integer division drops a partial row: the default Height 138 gives 8.
            this.displayNum = (this.Height - 0) / this.rowHeight;
            if (scrollerStartIndex >= 0)
                this.currentStartIndex = scrollerStartIndex;

            // Callers get item count, visible rows and the start index in that order; the start
            // index is set again below once it is clamped.
            int[] data = new int[] { this.itemArray.Count, this.displayNum, this.currentStartIndex };
            if (this.displayNum > (this.itemArray.Count - this.currentStartIndex))
                this.currentStartIndex = this.itemArray.Count - this.displayNum;
            if (this.currentStartIndex < 0)
                this.currentStartIndex = 0;
            data[2] = this.currentStartIndex;
            // When items outnumber the visible rows the control narrows by listConWidth; otherwise
            // it takes the full kanListWidth.
            if (data[0] > data[1])
                this.Width = kanListWidth - listConWidth;
            else
                this.Width = kanListWidth;

            this.Invalidate();
            return data;
        }
        internal bool hasSelected()
        {
            for (int i = 0; i < itemArray.Count; i++)
                if (itemArray[i].selected == true)
                    return true;
            return false;
        }
        internal void setPlaying(Point point)
        {
            int index = this.currentIndex(point.Y);
            if (index > -1)
            {
                for (int i = 0; i < this.itemArray.Count; i++)
                    this.itemArray[i].playing = false;
                if (index < this.itemArray.Count)
                {
                    this.itemArray[index].playing = true;
                    this.sendPlayEvent();
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Each 120 units of delta scroll one row, toward the top for positive delta; -240 moves
        /// the start down two rows. Smaller deltas such as 60 truncate to 0 and are ignored. The
        /// start is held at 0 at the top and at Count - displayNum at the bottom. Then
        /// UpdateEvent(-1) is raised with no repaint of its own.
        /// </summary>
        internal void mousewheel(int delta)
        {
            int num = delta / 120;
            if (num == 0)
                return;
            this.currentStartIndex -= num;
            if (this.currentStartIndex < 0)
            {
                this.currentStartIndex = 0;
            }
            else if ((this.currentStartIndex + this.displayNum) > this.itemArray.Count)
            {
                this.currentStartIndex = this.itemArray.Count - this.displayNum;
            }
            UpdateInterfaceEvent ev = UpdateEvent;
            if (ev != null)
                ev(-1);
        }
        /// <summary>
        /// Resets every item's color to RGB 137, 143, 162, then colors origPos green and syncPos
        /// red. A value of -1 skips either one, and when both name the same row it stays green. Any
        /// other index must lie inside itemArray, since neither is range-checked.
        /// </summary>
        internal void markPositions(int origPos, int syncPos)
        {
            for (int i = 0; i < this.itemArray.Count; i++)
            {
                Item plitem = this.itemArray[i];
                {
                    plitem.color = Color.FromArgb(137, 143, 162);
                }
            }

            if (origPos != -1)
            {
                Item plitem1 = this.itemArray[origPos];
                plitem1.color = Color.Green;
            }
            if (syncPos != -1)
                if (syncPos != origPos)
                {
                    Item plitem2 = this.itemArray[syncPos];
                    plitem2.color = Color.Red;
                }
			Invalidate();

		}

		#region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PlaylistGDI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.DoubleBuffered = true;
			this.Name = "PlaylistGDI";
			this.Size = new System.Drawing.Size(150, 138);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.PlaylistGDI_MouseDoubleClick);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PlaylistGDI_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PlaylistGDI_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PlaylistGDI_MouseUp);
			this.ResumeLayout(false);

		}
		#endregion      
	}
}
