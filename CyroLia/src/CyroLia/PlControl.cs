namespace CyroLia {
	public class PlControl : System.Windows.Forms.UserControl {
		
		#region "System Code"
		public PlControl() {
			InitializeComponent();
		}
		
		//UserControl overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		private void InitializeComponent() {
			this.SuspendLayout();
			//
			//PlControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "PlControl";
			this.Size = new System.Drawing.Size(110, 91);
			this.MouseLeave += new System.EventHandler(this.PlControl_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PlControl_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PlControl_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PlControl_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion
		
		#region "Custom Code"
		/// <summary>
		/// backRect is the background's rectangle in the skin, and every other rectangle is placed
		/// relative to it. All images start as 1×1 placeholders, so painting works before the skin
		/// is loaded.
		/// </summary>
		internal System.Drawing.Rectangle backRect;
		internal System.Drawing.Image backImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle decoRect;
		internal System.Drawing.Image decoImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle deco2Rect;
		internal System.Drawing.Image deco2Image = new System.Drawing.Bitmap(1, 1);
		
		internal System.Drawing.Rectangle saveRect;
		internal System.Drawing.Image saveImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle saveHRect;
		internal System.Drawing.Image saveHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle savePRect;
		internal System.Drawing.Image savePImage = new System.Drawing.Bitmap(1, 1);
		
		internal System.Drawing.Rectangle loadRect;
		internal System.Drawing.Image loadImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle loadHRect;
		internal System.Drawing.Image loadHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle loadPRect;
		internal System.Drawing.Image loadPImage = new System.Drawing.Bitmap(1, 1);
		
		internal System.Drawing.Rectangle shuffleRect;
		internal System.Drawing.Image shuffleImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle shuffleHRect;
		internal System.Drawing.Image shuffleHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle shufflePRect;
		internal System.Drawing.Image shufflePImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle repeatARect;
		internal System.Drawing.Image repeatAImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle repeatAHRect;
		internal System.Drawing.Image repeatAHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle repeatAPRect;
		internal System.Drawing.Image repeatAPImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle shuffleARect;
		internal System.Drawing.Image shuffleAImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle shuffleAHRect;
		internal System.Drawing.Image shuffleAHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle shuffleAPRect;
		internal System.Drawing.Image shuffleAPImage = new System.Drawing.Bitmap(1, 1);
		
		internal System.Drawing.Rectangle repeatRect;
		internal System.Drawing.Image repeatImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle repeatHRect;
		internal System.Drawing.Image repeatHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle repeatPRect;
		internal System.Drawing.Image repeatPImage = new System.Drawing.Bitmap(1, 1);
		
		internal System.Drawing.Rectangle addRect;
		internal System.Drawing.Image addImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle addHRect;
		internal System.Drawing.Image addHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle addPRect;
		internal System.Drawing.Image addPImage = new System.Drawing.Bitmap(1, 1);
		
		internal System.Drawing.Rectangle removeRect;
		internal System.Drawing.Image removeImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle removeHRect;
		internal System.Drawing.Image removeHImage = new System.Drawing.Bitmap(1, 1);
		internal System.Drawing.Rectangle removePRect;
		internal System.Drawing.Image removePImage = new System.Drawing.Bitmap(1, 1);
		
		private int rightEdge = 0;
		
		internal ButtonState saveState = ButtonState.STANDARD;
		internal ButtonState loadState = ButtonState.STANDARD;
		internal ButtonState addState = ButtonState.STANDARD;
		internal ButtonState removeState = ButtonState.STANDARD;
		
		internal ButtonState repeatState = ButtonState.STANDARD;
		internal ButtonState shuffleState = ButtonState.STANDARD;
		
		/// <summary>
		/// STANDARD, HOVER and PRESSED serve every button. The ACTIVE variants are used only by
		/// repeat and shuffle, which toggle on and off. The four plain buttons have images only for
		/// the first three states and draw nothing in any other.
		/// </summary>
		internal enum ButtonState {
			STANDARD = 0,
			HOVER = 1,
			PRESSED = 2,
			ACTIVE = 3,
			ACTIVEHOVER = 4,
			ACTIVEPRESSED = 5
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			// Nearest neighbour keeps stretched skin pixels hard-edged instead of blurred.
			e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			
			// rightEdge is refreshed only here, so the mouse hit tests always use the value from
			// the latest paint. Before the first paint it is 0.
			this.rightEdge = backRect.X + backRect.Width;
			
			e.Graphics.DrawImage(backImage, 0, 0, this.Width + 2, this.Height);
			// The first decoration is anchored to the left edge at its own size, so it does not
			// move when the control is resized.
			e.Graphics.DrawImage(decoImage, decoRect.X - this.backRect.X, decoRect.Y - this.backRect.Y);
			// Skin rectangles are in skin coordinates. Adding (Width - rightEdge) keeps an element
			// the same distance from the right edge as it had in the skin. Example: backRect X 10
			// and width 200 give rightEdge 210. In a 300 px control, an element at skin X 180
			// lands at 90 + 180 = 270, which is 30 px from the right, as in the skin. Subtracting
			// backRect.Y makes Y relative to the top of the background.
			e.Graphics.DrawImage(deco2Image, (this.Width - this.rightEdge) + deco2Rect.X, deco2Rect.Y - this.backRect.Y, deco2Rect.Width, deco2Rect.Height);
			
			#region saveButton
			if (this.saveState == ButtonState.STANDARD) {
				e.Graphics.DrawImage(saveImage, (this.Width - this.rightEdge) + saveRect.X, saveRect.Y - this.backRect.Y, saveRect.Width, saveRect.Height);
			}
			else if (this.saveState == ButtonState.HOVER) {
				e.Graphics.DrawImage(saveHImage, (this.Width - this.rightEdge) + saveHRect.X, saveHRect.Y - this.backRect.Y, saveHRect.Width, saveHRect.Height);
			}
			else if (this.saveState == ButtonState.PRESSED) {
				e.Graphics.DrawImage(savePImage, (this.Width - this.rightEdge) + savePRect.X, savePRect.Y - this.backRect.Y, savePRect.Width, savePRect.Height);
			}
			
			#endregion
			
			#region loadButton
			if (this.loadState == ButtonState.STANDARD) {
				e.Graphics.DrawImage(loadImage, (this.Width - this.rightEdge) + loadRect.X, loadRect.Y - this.backRect.Y, loadRect.Width, loadRect.Height);
			}
			else if (this.loadState == ButtonState.HOVER) {
				e.Graphics.DrawImage(loadHImage, (this.Width - this.rightEdge) + loadHRect.X, loadHRect.Y - this.backRect.Y, loadHRect.Width, loadHRect.Height);
			}
			else if (this.loadState == ButtonState.PRESSED) {
				e.Graphics.DrawImage(loadPImage, (this.Width - this.rightEdge) + loadPRect.X, loadPRect.Y - this.backRect.Y, loadPRect.Width, loadPRect.Height);
			}
			#endregion
			
			#region addButton
			if (this.addState == ButtonState.STANDARD) {
				e.Graphics.DrawImage(addImage, (this.Width - this.rightEdge) + addRect.X, addRect.Y - this.backRect.Y, addRect.Width, addRect.Height);
			}
			else if (this.addState == ButtonState.HOVER) {
				e.Graphics.DrawImage(addHImage, (this.Width - this.rightEdge) + addHRect.X, addHRect.Y - this.backRect.Y, addHRect.Width, addHRect.Height);
			}
			else if (this.addState == ButtonState.PRESSED) {
				e.Graphics.DrawImage(addPImage, (this.Width - this.rightEdge) + addPRect.X, addPRect.Y - this.backRect.Y, addPRect.Width, addPRect.Height);
			}
			#endregion
			
			#region removeButton
			if (this.removeState == ButtonState.STANDARD) {
				e.Graphics.DrawImage(removeImage, (this.Width - this.rightEdge) + removeRect.X, removeRect.Y - this.backRect.Y, removeRect.Width, removeRect.Height);
			}
			else if (this.removeState == ButtonState.HOVER) {
				e.Graphics.DrawImage(removeHImage, (this.Width - this.rightEdge) + removeHRect.X, removeHRect.Y - this.backRect.Y, removeHRect.Width, removeHRect.Height);
			}
			else if (this.removeState == ButtonState.PRESSED) {
				e.Graphics.DrawImage(removePImage, (this.Width - this.rightEdge) + removePRect.X, removePRect.Y - this.backRect.Y, removePRect.Width, removePRect.Height);
			}
			#endregion
			
			// Repeat and shuffle have an image for each of the six states. The hit tests use only
			// the STANDARD rectangle for all of them.
			if (this.repeatState == ButtonState.STANDARD) {
				e.Graphics.DrawImage(repeatImage, (this.Width - this.rightEdge) + repeatRect.X, repeatRect.Y - this.backRect.Y, repeatRect.Width, repeatRect.Height);
			}
			else if (this.repeatState == ButtonState.HOVER) {
				e.Graphics.DrawImage(repeatHImage, (this.Width - this.rightEdge) + repeatHRect.X, repeatHRect.Y - this.backRect.Y, repeatHRect.Width, repeatHRect.Height);
			}
			else if (this.repeatState == ButtonState.PRESSED) {
				e.Graphics.DrawImage(repeatPImage, (this.Width - this.rightEdge) + repeatPRect.X, repeatPRect.Y - this.backRect.Y, repeatPRect.Width, repeatPRect.Height);
			}
			else if (this.repeatState == ButtonState.ACTIVE) {
				e.Graphics.DrawImage(repeatAImage, (this.Width - this.rightEdge) + repeatARect.X, repeatARect.Y - this.backRect.Y, repeatARect.Width, repeatARect.Height);
			}
			else if (this.repeatState == ButtonState.ACTIVEHOVER) {
				e.Graphics.DrawImage(repeatAHImage, (this.Width - this.rightEdge) + repeatAHRect.X, repeatAHRect.Y - this.backRect.Y, repeatAHRect.Width, repeatAHRect.Height);
			}
			else if (this.repeatState == ButtonState.ACTIVEPRESSED) {
				e.Graphics.DrawImage(repeatAPImage, (this.Width - this.rightEdge) + repeatAPRect.X, repeatAPRect.Y - this.backRect.Y, repeatAPRect.Width, repeatAPRect.Height);
			}
			
			if (this.shuffleState == ButtonState.STANDARD) {
				e.Graphics.DrawImage(shuffleImage, (this.Width - this.rightEdge) + shuffleRect.X, shuffleRect.Y - this.backRect.Y, shuffleRect.Width, shuffleRect.Height);
			}
			else if (this.shuffleState == ButtonState.HOVER) {
				e.Graphics.DrawImage(shuffleHImage, (this.Width - this.rightEdge) + shuffleHRect.X, shuffleHRect.Y - this.backRect.Y, shuffleHRect.Width, shuffleHRect.Height);
			}
			else if (this.shuffleState == ButtonState.PRESSED) {
				e.Graphics.DrawImage(shufflePImage, (this.Width - this.rightEdge) + shufflePRect.X, shufflePRect.Y - this.backRect.Y, shufflePRect.Width, shufflePRect.Height);
			}
			else if (this.shuffleState == ButtonState.ACTIVE) {
				e.Graphics.DrawImage(shuffleAImage, (this.Width - this.rightEdge) + shuffleARect.X, shuffleARect.Y - this.backRect.Y, shuffleARect.Width, shuffleARect.Height);
			}
			else if (this.shuffleState == ButtonState.ACTIVEHOVER) {
				e.Graphics.DrawImage(shuffleAHImage, (this.Width - this.rightEdge) + shuffleAHRect.X, shuffleAHRect.Y - this.backRect.Y, shuffleAHRect.Width, shuffleAHRect.Height);
			}
			else if (this.shuffleState == ButtonState.ACTIVEPRESSED) {
				e.Graphics.DrawImage(shuffleAPImage, (this.Width - this.rightEdge) + shuffleAPRect.X, shuffleAPRect.Y - this.backRect.Y, shuffleAPRect.Width, shuffleAPRect.Height);
			}
		}
		/// <summary>
		/// Buttons are tested in the order load, save, add, remove, repeat, shuffle, and only the
		/// first hit is pressed. The border pixels themselves do not count, because every
		/// comparison is strict.
		/// </summary>
		private void PlControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if ((this.Width - this.rightEdge + loadRect.X < e.X & (this.Width - this.rightEdge + loadRect.X) + loadRect.Width > e.X) & (loadRect.Y - this.backRect.Y < e.Y & (loadRect.Y - this.backRect.Y) + loadRect.Height > e.Y)) {
				this.loadState = ButtonState.PRESSED;
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + saveRect.X < e.X & (this.Width - this.rightEdge + saveRect.X) + saveRect.Width > e.X) & (saveRect.Y - this.backRect.Y < e.Y & (saveRect.Y - this.backRect.Y) + saveRect.Height > e.Y)) {
				this.saveState = ButtonState.PRESSED;
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + addRect.X < e.X & (this.Width - this.rightEdge + addRect.X) + addRect.Width > e.X) & (addRect.Y - this.backRect.Y < e.Y & (addRect.Y - this.backRect.Y) + addRect.Height > e.Y)) {
				this.addState = ButtonState.PRESSED;
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + removeRect.X < e.X & (this.Width - this.rightEdge + removeRect.X) + removeRect.Width > e.X) & (removeRect.Y - this.backRect.Y < e.Y & (removeRect.Y - this.backRect.Y) + removeRect.Height > e.Y)) {
				this.removeState = ButtonState.PRESSED;
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + repeatRect.X < e.X & (this.Width - this.rightEdge + repeatRect.X) + repeatRect.Width > e.X) & (repeatRect.Y - this.backRect.Y < e.Y & (repeatRect.Y - this.backRect.Y) + repeatRect.Height > e.Y)) {
				// A press on a toggle keeps its on/off side. Off states become PRESSED and on
				// states become ACTIVEPRESSED, so MouseUp knows which way to flip. A press while
				// already pressed changes nothing.
				if (this.repeatState == ButtonState.STANDARD || this.repeatState == ButtonState.HOVER) {
					this.repeatState = ButtonState.PRESSED;
				}
				else if (this.repeatState == ButtonState.ACTIVE || this.repeatState == ButtonState.ACTIVEHOVER) {
					this.repeatState = ButtonState.ACTIVEPRESSED;
				}
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + shuffleRect.X < e.X & (this.Width - this.rightEdge + shuffleRect.X) + shuffleRect.Width > e.X) & (shuffleRect.Y - this.backRect.Y < e.Y & (shuffleRect.Y - this.backRect.Y) + shuffleRect.Height > e.Y)) {
				if (this.shuffleState == ButtonState.STANDARD || this.shuffleState == ButtonState.HOVER) {
					this.shuffleState = ButtonState.PRESSED;
				}
				else if (this.shuffleState == ButtonState.ACTIVE || this.shuffleState == ButtonState.ACTIVEHOVER) {
					this.shuffleState = ButtonState.ACTIVEPRESSED;
				}
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Leaving the control drops hover but keeps any pressed button.
		/// </summary>
		private void PlControl_MouseLeave(object sender, System.EventArgs e) {
			resetStandard();
		}
		
		/// <summary>
		/// Only hover states are cleared. PRESSED and ACTIVEPRESSED are kept, so a press survives
		/// the pointer leaving the control and is still completed by MouseUp.
		/// </summary>
		private void resetStandard() {
			if (this.loadState == ButtonState.HOVER) {
				this.loadState = ButtonState.STANDARD;
				this.Invalidate();
			}
			
			if (this.saveState == ButtonState.HOVER) {
				this.saveState = ButtonState.STANDARD;
				this.Invalidate();
			}
			
			if (this.addState == ButtonState.HOVER) {
				this.addState = ButtonState.STANDARD;
				this.Invalidate();
			}
			
			if (this.removeState == ButtonState.HOVER) {
				this.removeState = ButtonState.STANDARD;
				this.Invalidate();
			}
			
			if (this.repeatState == ButtonState.HOVER) {
				this.repeatState = ButtonState.STANDARD;
				this.Invalidate();
			}
			else if (this.repeatState == ButtonState.ACTIVEHOVER) {
				this.repeatState = ButtonState.ACTIVE;
				this.Invalidate();
			}
			if (this.shuffleState == ButtonState.HOVER) {
				this.shuffleState = ButtonState.STANDARD;
				this.Invalidate();
			}
			else if (this.shuffleState == ButtonState.ACTIVEHOVER) {
				this.shuffleState = ButtonState.ACTIVE;
				this.Invalidate();
			}
		}
		
		private void PlControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			updateUI(e.Location);
		}
		
		/// <summary>
		/// Takes a point in control coordinates. Clearing every hover first means at most one
		/// button shows hover at a time.
		/// </summary>
		internal void updateUI(System.Drawing.Point e) {
			resetStandard();
			if ((this.Width - this.rightEdge + loadRect.X < e.X & (this.Width - this.rightEdge + loadRect.X) + loadRect.Width > e.X) & (loadRect.Y - this.backRect.Y < e.Y & (loadRect.Y - this.backRect.Y) + loadRect.Height > e.Y)) {
				// A pressed button keeps its pressed image while the pointer moves over it, but
				// still repaints.
				if (this.loadState != ButtonState.PRESSED) {
					this.loadState = ButtonState.HOVER;
				}
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + saveRect.X < e.X & (this.Width - this.rightEdge + saveRect.X) + saveRect.Width > e.X) & (saveRect.Y - this.backRect.Y < e.Y & (saveRect.Y - this.backRect.Y) + saveRect.Height > e.Y)) {
				if (this.saveState != ButtonState.PRESSED) {
					this.saveState = ButtonState.HOVER;
				}
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + addRect.X < e.X & (this.Width - this.rightEdge + addRect.X) + addRect.Width > e.X) & (addRect.Y - this.backRect.Y < e.Y & (addRect.Y - this.backRect.Y) + addRect.Height > e.Y)) {
				if (this.addState != ButtonState.PRESSED) {
					this.addState = ButtonState.HOVER;
				}
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + removeRect.X < e.X & (this.Width - this.rightEdge + removeRect.X) + removeRect.Width > e.X) & (removeRect.Y - this.backRect.Y < e.Y & (removeRect.Y - this.backRect.Y) + removeRect.Height > e.Y)) {
				if (this.removeState != ButtonState.PRESSED) {
					this.removeState = ButtonState.HOVER;
				}
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + repeatRect.X < e.X & (this.Width - this.rightEdge + repeatRect.X) + repeatRect.Width > e.X) & (repeatRect.Y - this.backRect.Y < e.Y & (repeatRect.Y - this.backRect.Y) + repeatRect.Height > e.Y)) {
				// Only the resting states gain hover; pressed toggles are left as they are.
				if (this.repeatState == ButtonState.STANDARD) {
					this.repeatState = ButtonState.HOVER;
				}
				else if (this.repeatState == ButtonState.ACTIVE) {
					this.repeatState = ButtonState.ACTIVEHOVER;
				}
				this.Invalidate();
			}
			else if ((this.Width - this.rightEdge + shuffleRect.X < e.X & (this.Width - this.rightEdge + shuffleRect.X) + shuffleRect.Width > e.X) & (shuffleRect.Y - this.backRect.Y < e.Y & (shuffleRect.Y - this.backRect.Y) + shuffleRect.Height > e.Y)) {
				if (this.shuffleState == ButtonState.STANDARD) {
					this.shuffleState = ButtonState.HOVER;
				}
				else if (this.shuffleState == ButtonState.ACTIVE) {
					this.shuffleState = ButtonState.ACTIVEHOVER;
				}
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Release does no hit test. Whichever button is pressed fires its event, wherever the
		/// pointer is. Only one event fires per release, checked in the order shuffle, repeat,
		/// load, save, add, remove. Invalidate only queues a repaint, which runs after the state
		/// change below.
		/// </summary>
		private void PlControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.Invalidate();
			// Toggles flip here: ACTIVEPRESSED turns off (STANDARD) and PRESSED turns on (ACTIVE).
			// The new state is set before the event is raised, and the event carries no data.
			// Handlers must read shuffleState or repeatState to learn which way it went.
			if (this.shuffleState == ButtonState.ACTIVEPRESSED) {
				this.shuffleState = ButtonState.STANDARD;
				if (ShuffleEvent != null)
					ShuffleEvent(this, new System.EventArgs());
				return;
			}
			if (this.shuffleState == ButtonState.PRESSED) {
				this.shuffleState = ButtonState.ACTIVE;
				if (ShuffleEvent != null)
					ShuffleEvent(this, new System.EventArgs());
				return;
			}
			if (this.repeatState == ButtonState.ACTIVEPRESSED) {
				this.repeatState = ButtonState.STANDARD;
				if (RepeatEvent != null)
					RepeatEvent(this, new System.EventArgs());
				return;
			}
			if (this.repeatState == ButtonState.PRESSED) {
				this.repeatState = ButtonState.ACTIVE;
				if (RepeatEvent != null)
					RepeatEvent(this, new System.EventArgs());
				return;
			}
			if (this.loadState == ButtonState.PRESSED) {
				this.loadState = ButtonState.STANDARD;
				if (LoadEvent != null)
					LoadEvent(this, new System.EventArgs());
				return;
			}
			if (this.saveState == ButtonState.PRESSED) {
				this.saveState = ButtonState.STANDARD;
				if (SaveEvent != null)
					SaveEvent(this, new System.EventArgs());
				return;
			}
			if (this.addState == ButtonState.PRESSED) {
				this.addState = ButtonState.STANDARD;
				if (AddEvent != null)
					AddEvent(this, new System.EventArgs());
				return;
			}
			if (this.removeState == ButtonState.PRESSED) {
				this.removeState = ButtonState.STANDARD;
				// Remove always passes true for nextSelect.
				if (RemoveEvent != null)
					RemoveEvent(this, new System.EventArgs(), true);
			}
		}
		
		/// <summary>
		/// These events are raised only from MouseUp. With no subscriber, a release just resets the
		/// button.
		/// </summary>
		public delegate void RepeatEventDelegate(object sender, System.EventArgs e);
		public event RepeatEventDelegate RepeatEvent;
		public delegate void ShuffleEventDelegate(object sender, System.EventArgs e);
		public event ShuffleEventDelegate ShuffleEvent;
		public delegate void LoadEventDelegate(object sender, System.EventArgs e);
		public event LoadEventDelegate LoadEvent;
		
		public delegate void SaveEventDelegate(object sender, System.EventArgs e);
		public event SaveEventDelegate SaveEvent;
		public delegate void AddEventDelegate(object sender, System.EventArgs e);
		public event AddEventDelegate AddEvent;
		public delegate void RemoveEventDelegate(object sender, System.EventArgs e, bool nextSelect);
		public event RemoveEventDelegate RemoveEvent;
		#endregion
	}
}
