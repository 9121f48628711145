/*
 * A user control that paints its own background, close, sync and save buttons, title and legend
 * from images and rectangles that other code assigns, and lists the paragraphs of a loaded
 * subtitle. loadSubs must run before a row is played or save is clicked, because it stores the
 * subtitle that both use. Playing a row computes an offset from the parent window's elapsed time,
 * shows it in the time field and raises SyncEvent. The sync button raises SyncEvent with the
 * field's value, and the save button writes a time-shifted SubRip copy. The mouse handlers set
 * button states that OnPaint reads to choose which image to draw.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.IO;
using System.Resources;
using System.ComponentModel;

namespace CyroLia
{
    public class SyncPanel : UserControl
    {
        /// <summary>
        /// Carries an offset in milliseconds. It is raised when a list row plays and when the sync
        /// button is clicked with a usable time.
        /// </summary>
        public event SyncEventDelegate SyncEvent;
        public delegate void SyncEventDelegate(object sender, double offset);
        /// <summary>
        /// Raised after the close button has already hidden the panel.
        /// </summary>
        public event CloseEventDelegate CloseEvent;
        public delegate void CloseEventDelegate(object sender, EventArgs e);

        /// <summary>
        /// These rectangles use outer coordinates. Drawing and hit tests subtract backRect.X (plus
        /// 20) and backRect.Y to get panel positions. The close button is placed from the right
        /// edge: with backRect at X 0 and width 617 on a 700-wide panel, it shifts 83 pixels right.
        /// </summary>
        internal Rectangle backRect;
        internal Rectangle oldBackRect;
        internal Rectangle closeRect;
        internal Rectangle closeHRect;
        internal Rectangle closePRect;
        internal Rectangle titleTextRect;
        internal Rectangle syncRect;
        internal Rectangle saveRect;
        /// <summary>
        /// 1x1 placeholders let OnPaint run before the real images are assigned.
        /// </summary>
        internal Image backImage = new Bitmap(1, 1);
        internal Image closeImage = new Bitmap(1, 1);
        internal Image closeHImage = new Bitmap(1, 1);
        internal Image closePImage = new Bitmap(1, 1);
        internal Image syncImage = new Bitmap(1, 1);
        internal Image syncPImage = new Bitmap(1, 1);
        internal Image saveImage = new Bitmap(1, 1);
        internal Image savePImage = new Bitmap(1, 1);
        private Image animatedImage = new Bitmap(1, 1);
        internal string titleString = "Syncronizing subtitles";
        private Brush textBrush = new SolidBrush(Color.FromArgb(137, 143, 162));
        private Font textFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);
        private Brush greenBrush = new SolidBrush(Color.Green);
        private Brush redBrush = new SolidBrush(Color.Red);
        private Font smallFont = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Pixel);
        internal enum ButtonState { STANDARD, HOVER, PRESSED }
        private ButtonState closeState;
        private ButtonState syncState;
        private ButtonState saveState;
        internal string statusText = "";
        private bool showStatus = false;
        private Dorvorio.SubtitleEdit.Logic.Subtitle su;
        private IContainer components;
        internal kantarisList kantarisList1;
        private TimeUpDown timeUpDown1;

        public SyncPanel()
        {
            InitializeComponent();

            // OnPaint covers the whole surface itself, including the background, and double
            // buffering keeps repaints from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.kantarisList1.PlayEvent += kantarisList1_PlayEvent;
        }
        private void kantarisList1_PlayEvent(object sender, EventArgs e)
        {
            // For example, an elapsed time of 65000 ms with a paragraph starting at 60000 gives an
            // offset of 5000. The cast throws if the parent is not an OutputWindow. It also needs
            // su to be loaded and playingIndex to be a valid row.
            double offset = ((OutputWindow)this.Parent).elapsedTime() - su.Paragraphs[kantarisList1.playingIndex].StartTime.TotalMilliseconds;
            timeUpDown1.SetTotalMilliseconds(offset);

            // The handler is copied to a local, so an unsubscribe between the check and the call
            // cannot leave it null.
            SyncEventDelegate handler = this.SyncEvent;
            if (null != handler)
            {
                handler(this, offset);
            }
        }
        internal void markPositions(int origIndex, int syncIndex)
        {
            kantarisList1.markPositions(origIndex, syncIndex);
        }
        internal void loadSubs(Dorvorio.SubtitleEdit.Logic.Subtitle su)
        {
            this.su = su;
            // The time field uses the same -20 shift as the painted title, so it sits 20 pixels
            // below the title.
            timeUpDown1.Location = new Point(titleTextRect.X - backRect.X - 20, titleTextRect.Y - backRect.Y + 20);
            timeUpDown1.SetTotalMilliseconds(0.0);
            // The button sizes come from the current images, so the real images must be assigned
            // before loadSubs or the hit areas stay 1x1.
            saveRect = new Rectangle(titleTextRect.X, titleTextRect.Y + 120, saveImage.Width, saveImage.Height);
            syncRect = new Rectangle(titleTextRect.X, titleTextRect.Y + 50, syncImage.Width, syncImage.Height);
            // The list is emptied first, so its rows stay in step with su.Paragraphs.
            kantarisList1.Items.Clear();
            foreach (Dorvorio.SubtitleEdit.Logic.Paragraph s in su.Paragraphs)
            {
                // Newlines are flattened so each paragraph fits one row. The text and end time
                // travel in the item's rating and downloads fields.
                string fullText = s.Text.Replace("\n", " ");
                kantarisList1.Items.Add(new Item(s.StartTime.ToString(), "", "") { rating = fullText, downloads = s.EndTime.ToString(), image = new Bitmap(1, 1) });
            }
            kantarisList1.Show();
            kantarisList1.updateInterface(-1);
            this.Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Measured so the status text can be centred horizontally.
            SizeF textSize = e.Graphics.MeasureString(statusText, textFont);
            e.Graphics.DrawImage(backImage, 0, 0, this.Width + 1, this.Height);
            int rightMost = backRect.X + backRect.Width;
            if (showStatus)
            {
                // The text sits 20 pixels below the centre of the centred image. With Height 122
                // and a 1-pixel image: (122 - 1 + 40) / 2 = 80.
                e.Graphics.DrawString(statusText, textFont, textBrush, (int)((this.Width - textSize.Width) / 2), (this.Height - animatedImage.Height + 40) / 2);
                e.Graphics.DrawImage(animatedImage, (this.Width - animatedImage.Width) / 2, (this.Height - animatedImage.Height) / 2);
            }
            // Each close state has its own rectangle, so the hover and pressed images may differ
            // in size or position.
            if (closeState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(closeImage, this.Width - rightMost + closeRect.X, closeRect.Y - backRect.Y, closeRect.Width, closeRect.Height);
            }
            else if (closeState == ButtonState.HOVER)
            {
                e.Graphics.DrawImage(closeHImage, this.Width - rightMost + closeHRect.X, closeHRect.Y - backRect.Y, closeHRect.Width, closeHRect.Height);
            }
            else if (closeState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(closePImage, this.Width - rightMost + closePRect.X, closePRect.Y - backRect.Y, closePRect.Width, closePRect.Height);
            }
            // Only STANDARD and PRESSED are drawn for sync and save. MouseMove sets HOVER only on
            // the close button.
            if (syncState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(syncImage, syncRect.X - backRect.X - 20, syncRect.Y - backRect.Y, syncRect.Width, syncRect.Height);
            }
            else if (syncState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(syncPImage, syncRect.X - backRect.X - 20, syncRect.Y - backRect.Y, syncRect.Width, syncRect.Height);
            }
            if (saveState == ButtonState.STANDARD)
            {
                e.Graphics.DrawImage(saveImage, saveRect.X - backRect.X - 20, saveRect.Y - backRect.Y, saveRect.Width, saveRect.Height);
            }
            else if (saveState == ButtonState.PRESSED)
            {
                e.Graphics.DrawImage(savePImage, saveRect.X - backRect.X - 20, saveRect.Y - backRect.Y, saveRect.Width, saveRect.Height);
            }
            StringFormat drawFormat = new StringFormat();
            drawFormat.Trimming = StringTrimming.EllipsisCharacter;
            // The title box runs to the panel's right edge, and a title that does not fit is cut
            // with an ellipsis.
            Rectangle titleRectangle = new Rectangle(titleTextRect.X - backRect.X - 20, titleTextRect.Y - backRect.Y - 1, Width - titleTextRect.X + backRect.X, titleTextRect.Height + 3);
            // The two legend lines sit 80 and 90 pixels below the title, in the same green and red
            // brushes.
            e.Graphics.DrawString("Original subtitle position", smallFont, greenBrush, titleTextRect.X - backRect.X - 20, titleTextRect.Y - backRect.Y + 80);
            e.Graphics.DrawString("Synced subtitle position", smallFont, redBrush, titleTextRect.X - backRect.X - 20, titleTextRect.Y - backRect.Y + 90);
            e.Graphics.DrawString(titleString, textFont, textBrush, titleRectangle, drawFormat);
            drawFormat.Dispose();
        }
        private void SyncPanel_MouseDown(object sender, MouseEventArgs e)
        {
            int rightMost = backRect.X + backRect.Width;
            // Hit tests repeat OnPaint's position formulas with strict comparisons, so a click on
            // the border pixels misses. The three buttons are tested independently rather than
            // with else-if.
            if ((this.Width - rightMost + closeRect.X < e.X) && (this.Width - rightMost + closeRect.X + closeRect.Width > e.X) && (closeRect.Y - backRect.Y < e.Y) && (closeRect.Y - backRect.Y + closeRect.Height > e.Y))
            {
                // The panel hides before CloseEvent fires, so handlers see it already hidden.
                this.Hide();

                CloseEventDelegate handler = this.CloseEvent;
                if (null != handler)
                {
                    handler(this, new EventArgs());
                }
            }
            if ((syncRect.X - backRect.X - 20 < e.X) && (syncRect.X - backRect.X - 20 + syncRect.Width > e.X) && (syncRect.Y - backRect.Y < e.Y) && (syncRect.Y - backRect.Y + syncRect.Height > e.Y))
            {
                syncState = ButtonState.PRESSED;
                // A null value means the field holds no usable time. No event is raised then,
                // though the button still shows as pressed until MouseUp.
                double? tt = timeUpDown1.GetTotalMilliseconds();
                if (tt.HasValue)
                {
                    SyncEventDelegate handler = this.SyncEvent;
                    if (null != handler)
                    {
                        handler(this, (double)tt);
                    }
                }
            }
            // As with sync, a time field that holds no usable value saves nothing.
            if ((saveRect.X - backRect.X - 20 < e.X) && (saveRect.X - backRect.X - 20 + saveRect.Width > e.X) && (saveRect.Y - backRect.Y < e.Y) && (saveRect.Y - backRect.Y + saveRect.Height > e.Y) && timeUpDown1.GetTotalMilliseconds().HasValue)
            {
                saveState = ButtonState.PRESSED;
                // The loop runs backwards so that RemoveAt does not skip the next paragraph. With
                // an offset of -3000, a paragraph starting at 2000 moves to -1000 and is dropped,
                // while one starting at 5000 moves to 2000 and is kept.
                var su2 = new Dorvorio.SubtitleEdit.Logic.Subtitle(su);
                for (int i = su2.Paragraphs.Count - 1; i >= 0; i--)
                {
                    su2.Paragraphs[i].StartTime.AddTime((double)timeUpDown1.GetTotalMilliseconds());
                    su2.Paragraphs[i].EndTime.AddTime((double)timeUpDown1.GetTotalMilliseconds());
                    if (su2.Paragraphs[i].StartTime.TotalMilliseconds < 0)
                    {
                        su2.Paragraphs.RemoveAt(i);
                    }
                }
                // The SubRip text is built before the file form opens, from the shifted copy.
                var text = su2.ToText(new Dorvorio.SubtitleEdit.Logic.SubtitleFormats.SubRip());
                // The form is stored in Kantaris's static field, and each save replaces it with a
                // new one.
                Kantaris.fileForm = new CyroLia.GUI.FileForm();
                Kantaris.fileForm.Show();
                Kantaris.fileForm.TopMost = true;
                // Only the copy is shifted, so the live subtitle keeps its times whether or not a
                // file name comes back. Null leaves nothing written.
                string fileName = Kantaris.fileForm.saveSubtitles();
                if (fileName != null)
                {
                    File.WriteAllText(fileName, text, System.Text.Encoding.UTF8);
                }
                // The form closes whether or not a file was written.
                Kantaris.fileForm.Close();
            }
            // Repaints the whole panel so the pressed images show.
            this.Invalidate();
        }
        private void SyncPanel_MouseMove(object sender, MouseEventArgs e)
        {
            Point loc = e.Location;
            // Hover is cleared on every move and set again only while the pointer is still inside
            // the close button. Leaving the button therefore restores the standard image, and a
            // pressed state is kept.
            if (closeState == ButtonState.HOVER)
            {
                closeState = ButtonState.STANDARD;
                this.Invalidate();
            }
            int rightMost = backRect.X + backRect.Width;
            if ((this.Width - rightMost + closeRect.X < loc.X) && (this.Width - rightMost + closeRect.X + closeRect.Width > loc.X) && (closeRect.Y - backRect.Y < loc.Y) && (closeRect.Y - backRect.Y + closeRect.Height > loc.Y))
            {
                if (closeState != ButtonState.PRESSED)
                {
                    closeState = ButtonState.HOVER;
                }
                // Only the close button's area is repainted here.
                this.Invalidate(new Rectangle(this.Width - rightMost + closeRect.X, closeRect.Y - backRect.Y, closeRect.Width, closeRect.Height));
            }
        }
        private void SyncPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (closeState == ButtonState.PRESSED)
            {
                closeState = ButtonState.STANDARD;
            }
            // Sync and save always return to standard on release. Close does so only if it was
            // pressed.
            syncState = ButtonState.STANDARD;
            saveState = ButtonState.STANDARD;
            this.Invalidate();
        }

        private void SyncPanel_VisibleChanged(object sender, EventArgs e)
        {
            // The list is shown and refreshed again whenever the panel's visibility changes.
            kantarisList1.Show();
            kantarisList1.updateInterface(-1);
        }

        private void SyncPanel_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list starts hidden until loadSubs or a visibility change shows it. It is anchored on
        /// all four sides, so it resizes with the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.timeUpDown1 = new TimeUpDown();
            this.kantarisList1 = new kantarisList();
            this.SuspendLayout();
            // 
            // timeUpDown1
            // 
            this.timeUpDown1.Location = new Point(53, 29);
            this.timeUpDown1.Name = "timeUpDown1";
            this.timeUpDown1.Size = new Size(100, 18);
            this.timeUpDown1.TabIndex = 2;
            this.timeUpDown1.TimeCode = null;
            // 
            // kantarisList1
            // 
            this.kantarisList1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.kantarisList1.BackColor = Color.Transparent;
            this.kantarisList1.Location = new Point(172, 29);
            this.kantarisList1.Name = "kantarisList1";
            this.kantarisList1.playingIndex = -1;
            this.kantarisList1.Size = new Size(442, 88);
            this.kantarisList1.TabIndex = 1;
            this.kantarisList1.Visible = false;
            // 
            // SyncPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.timeUpDown1);
            this.Controls.Add(this.kantarisList1);
            this.Name = "SyncPanel";
            this.Size = new Size(617, 122);
            this.VisibleChanged += new EventHandler(this.SyncPanel_VisibleChanged);
            this.MouseDown += new MouseEventHandler(this.SyncPanel_MouseDown);
            this.MouseMove += new MouseEventHandler(this.SyncPanel_MouseMove);
            this.MouseUp += new MouseEventHandler(this.SyncPanel_MouseUp);
            this.Resize += new EventHandler(this.SyncPanel_Resize);
            this.ResumeLayout(false);
        }
    }
}
