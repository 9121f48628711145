/*
 * A composite playlist control that pairs a PlaylistGDI drawing surface with a ListScroller on its
 * right edge. It re-raises PlaylistGDI's play and add events with itself as the sender. Update
 * events from either child, and every resize, funnel into updateInterface, which redraws the list
 * and, for redraws not driven by the scroller, the scroller too. Items, selection, playing index,
 * time column width and drag target pass straight through to PlaylistGDI state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Collections;

namespace CyroLia
{
    public class kantarisList : UserControl
    {
        #region variables

        private IContainer components;

        internal PlaylistGDI playlistGDI1;
        internal ListScroller listControl1;
        /// <summary>
        /// Backing delegates for the custom event accessors below. Each raiser copies its field
        /// into a local before the null check, so a concurrent remove cannot clear it between the
        /// check and the call.
        /// </summary>
        private PlayEventDelegate play;
        private DragEventDelegate drag;
        public delegate void PlayEventDelegate(object sender, EventArgs e);
        public delegate void DragEventDelegate(object sender, EventArgs e);
        public delegate void AddEventDelegate(object sender, EventArgs e);

        #endregion


        #region Properties

        public ArrayList SelectedItems { get { return playlistGDI1.SelectedItems; } }
        /// <summary>
        /// Returns PlaylistGDI's own itemArray list, so changes made through it edit the playlist
        /// directly.
        /// </summary>
        internal List<Item> Items { get { return playlistGDI1.itemArray; } set { playlistGDI1.itemArray = value; } }
        public int playingIndex
        {
            get { return playlistGDI1.playingIndex; }
            set { playlistGDI1.playingIndex = value; }
        }

        /// <summary>
        /// Width in pixels of the right-hand time column (50 unless set).
        /// </summary>
        public int timeColumnWidth
        {
            get { return playlistGDI1.timeColumnWidth; }
            set { playlistGDI1.timeColumnWidth = value; }
        }

        public int dragToIndex
        {
            get
            {
                // Reading this property consumes the value: moveEndIndex is reset to -1, so a
                // second read returns -1 until another move sets it.
                int tmp = playlistGDI1.moveEndIndex;
                playlistGDI1.moveEndIndex = -1;
                return tmp;
            }
        }
        #endregion


        #region Events

        /// <summary>
        /// Add and remove use a compare-and-swap loop. Each pass combines or removes against a
        /// snapshot and publishes the result with Interlocked.CompareExchange only if the field
        /// still holds that snapshot; otherwise it retries with the newer value, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event PlayEventDelegate PlayEvent
        {
            add
            {
                PlayEventDelegate temp;
                PlayEventDelegate newEvent = play;
                do
                {
                    temp = newEvent;
                    newEvent = System.Threading.Interlocked.CompareExchange<PlayEventDelegate>(
                        ref play, 
                        (PlayEventDelegate)Delegate.Combine(temp, value), 
                        temp);
                }
                while (newEvent != temp);
            }
            remove
            {
                PlayEventDelegate temp;
                PlayEventDelegate newEvent = play;
                do
                {
                    temp = newEvent;
                    newEvent = System.Threading.Interlocked.CompareExchange<PlayEventDelegate>(
                        ref play,
                        (PlayEventDelegate)Delegate.Remove(temp, value), 
                        temp);
                }
                while (newEvent != temp);
            }
        }

        /// <summary>
        /// Uses the same lock-free accessor pattern as PlayEvent; in this class it is raised only
        /// by sendDragEvent.
        /// </summary>
        public event DragEventDelegate DragEvent
        {
            add
            {
                DragEventDelegate temp;
                DragEventDelegate newEvent = drag;
                do
                {
                    temp = newEvent;
                    newEvent = System.Threading.Interlocked.CompareExchange<DragEventDelegate>(
                        ref drag,
                        (DragEventDelegate)Delegate.Combine(temp, value),
                        temp);
                }
                while (newEvent != temp);
            }
            remove
            {
                DragEventDelegate temp;
                DragEventDelegate newEvent = drag;
                do
                {
                    temp = newEvent;
                    newEvent = System.Threading.Interlocked.CompareExchange<DragEventDelegate>(
                        ref drag,
                        (DragEventDelegate)Delegate.Remove(temp, value),
                        temp);
                }
                while (newEvent != temp);
            }
        }

        private AddEventDelegate add;

        /// <summary>
        /// Uses the same accessor pattern again, backed by the add field declared just above.
        /// </summary>
        public event AddEventDelegate  AddEvent
        {
            add
            {
                AddEventDelegate temp;
                AddEventDelegate newEvent = add;
                do
                {
                	 temp = newEvent;
                	 newEvent = System.Threading.Interlocked.CompareExchange<AddEventDelegate>(
                	 	ref add,
                	 	(AddEventDelegate)Delegate.Combine(temp, value),
                	 	temp);
                } while (newEvent != temp);
            }
            remove
            {
                AddEventDelegate temp;
                AddEventDelegate newEvent = add;
                do
                {
                	temp = newEvent;
                	newEvent = System.Threading.Interlocked.CompareExchange<AddEventDelegate>(
                	                                                                                            ref add,
                	                                                                                            (AddEventDelegate)Delegate.Remove(temp , value),
                	                                                                                            temp);
                } while (newEvent!=temp);
            }
        }

        #endregion

        #region Constructors

        public kantarisList()
        {
            InitializeComponent();
            // These forwarding subscriptions need both children, so they come after
            // InitializeComponent creates them.
            playlistGDI1.PlayEvent += new PlaylistGDI.PlayEventDelegate(playlistGDI1_PlayEvent);
            playlistGDI1.AddEvent += new PlaylistGDI.AddEventDelegate(playlistGDI1_AddEvent);
            playlistGDI1.UpdateEvent += new PlaylistGDI.UpdateInterfaceEvent(playlistGDI1_UpdateEvent);
            listControl1.UpdateEvent += new ListScroller.UpdateInterfaceEvent(listControl1_UpdateEvent);
        }

        #endregion

        #region Methods

        private void playlistGDI1_UpdateEvent(int index)
        {
            updateInterface(index);
        }

        private void listControl1_UpdateEvent(int index)
        {
            updateInterface(index);
        }

        private void playlistGDI1_AddEvent(object sender, EventArgs e)
        {
            // Re-raised with this control as the sender, not the PlaylistGDI, so subscribers see
            // the kantarisList.
            AddEventDelegate aa = add;
            if (aa != null)
                aa(this, new EventArgs());
        }

        private void playlistGDI1_PlayEvent(object sender, EventArgs e)
        {
            PlayEventDelegate pp = play;
            if (pp != null)
                pp(this, new EventArgs());
        }

        internal void mouseWheel(int delta)
        {
            // Wheel input is ignored while the scroller is hidden.
            if (!listControl1.Visible)
                return;
            playlistGDI1.mousewheel(delta);
        }

        private void sendDragEvent()
        {
            DragEventDelegate dd = drag;
            if (dd != null)
                dd(this, new EventArgs());
        }

        internal void markPositions(int origIndex, int syncIndex)
        {
            playlistGDI1.markPositions(origIndex, syncIndex);
        }
        
        private void kantarisList_Resize(object sender, EventArgs e)
        {
            // The index -1 marks a redraw not driven by the scroller, which lets updateInterface
            // redraw the scroller as well.
            updateInterface(-1);
        }

        internal void setPlaying(Point point)
        {
            playlistGDI1.setPlaying(point);
        }

        public void updateInterface(int scrollerIndex)
        {
            int width = Width;
            int scrollerWidth = listControl1.Width;

            // drawPlayList takes the total width and the scroller width and returns three numbers.
            // The scroller is redrawn from them only for a negative index when the first value
            // exceeds the second. For example, a resize call returning {40, 20, 0} redraws the
            // scroller, while a scroller-driven call with index 5 never does.
            int[] returned = playlistGDI1.drawPlayList(scrollerIndex, width, scrollerWidth);
            if (scrollerIndex < 0 && returned[0] > returned[1])
                listControl1.drawScroller(returned[0], returned[1], returned[2], true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the designer layout: the 179-pixel list and the 13-pixel scroller at x 179 fill the
        /// 192-pixel control. The list is anchored on all four sides and the scroller to the right,
        /// and playingIndex starts at -1.
        /// </summary>
        private void InitializeComponent()
        {
            this.playlistGDI1 = new CyroLia.PlaylistGDI();
            this.listControl1 = new CyroLia.ListScroller();
            this.SuspendLayout();
            // 
            // playlistGDI1
            // 
            this.playlistGDI1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.playlistGDI1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.playlistGDI1.Location = new System.Drawing.Point(0, 0);
            this.playlistGDI1.Name = "playlistGDI1";
            this.playlistGDI1.playingIndex = -1;
            this.playlistGDI1.Size = new System.Drawing.Size(179, 339);
            this.playlistGDI1.TabIndex = 0;
            // 
            // listControl1
            // 
            this.listControl1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right));
            this.listControl1.BackColor = System.Drawing.Color.Transparent;
            this.listControl1.Location = new System.Drawing.Point(179, 0);
            this.listControl1.Name = "listControl1";
            this.listControl1.Size = new System.Drawing.Size(13, 339);
            this.listControl1.TabIndex = 1;
            // 
            // kantarisList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.playlistGDI1);
            this.Controls.Add(this.listControl1);
            this.Name = "kantarisList";
            this.Size = new System.Drawing.Size(192, 339);
            this.Resize += new System.EventHandler(this.kantarisList_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
