/*
 * Paints a custom panel made of a background, an optional centered loading animation, a logo and
 * status line, an ellipsis-trimmed title and a close button in three states. The close-button
 * rectangles are given relative to backRect and are moved to the panel's right edge by one offset
 * formula, which OnPaint, SubsPanel_MouseDown and SubsPanel_MouseMove share and must keep in step.
 * startAnimation, stopAnimation, showStatus and showLogo turn parts on or off and repaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace CyroLia
{
	public class SubsPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		
		
		internal enum ButtonState{
			STANDARD=0,
			HOVER=1,
			PRESSED=2
		}
		
		/// <summary>
		/// These start as 1x1 bitmaps so OnPaint can draw them before other images are assigned.
		/// </summary>
		internal Image backImage=new Bitmap(1,1);
		internal Image closeImage=new Bitmap(1,1);
		internal Image closeHImage=new Bitmap(1,1);
		internal Image closePImage=new Bitmap(1,1);
		
		internal Rectangle backRect;
		internal Rectangle oldBackRect;
		internal Rectangle closeRect;
		internal Rectangle closeHRect;
		internal Rectangle closePRect;
		internal Rectangle titleTextRect;
		
		ButtonState closeState=ButtonState.STANDARD;
		
		private Image animatedImage=new Bitmap(1,1);
		private Image openSub=new Bitmap(1,1);
		
		internal string titleString="Online subtitles";
		private Brush textBrush=new SolidBrush(Color.FromArgb(137,143,162));
		private Font textFont=new Font("Arial",11,FontStyle.Regular,GraphicsUnit.Pixel);
		
		bool showStat=false;
		bool showOSLogo=true;
		bool showAnimation=false;
		
		
		internal string statusText="";
		
		public SubsPanel()
		{		
			InitializeComponent();
			
			animatedImage=CyroLia.Properties.Resources.loader;
			openSub=CyroLia.Properties.Resources.opensub;
			// With Opaque and UserPaint the background is not erased, so OnPaint's full-size
			// backImage must cover the whole control, and double buffering avoids flicker.
			this.SetStyle(ControlStyles.UserPaint| ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer  ,true);
		}
		
		internal void stopAnimation(){
			ImageAnimator.StopAnimate(this.animatedImage, new System.EventHandler(this.Image_FrameChanged)); 
			showAnimation=false;
			this.Invalidate();
		}
		
		
		internal void showStatus(bool show){
			this.showStat=show;
			this.Invalidate();
		}
		
		internal void showLogo(bool show){
			this.showOSLogo=show;
			this.Invalidate();
		}
		
		internal void startAnimation(){
			// A non-animated image is still shown; only the frame-change notifications are
			// skipped.
			if(ImageAnimator.CanAnimate(animatedImage)){
				ImageAnimator.Animate(this.animatedImage, new System.EventHandler(this.Image_FrameChanged));
			}
			
			this.showAnimation=true;
			this.Invalidate();
		}
		
		public void Image_FrameChanged(object sender, System.EventArgs e){
			// Called on the animator's thread: the frame is advanced in OnPaint, on the thread that
			// draws it.
			this.Invalidate();
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			
			
			SizeF textSize=e.Graphics.MeasureString(this.statusText,this.textFont);
			e.Graphics.DrawImage(backImage,0,0,this.Width+1,this.Height);
			int backRight=this.backRect.X+this.backRect.Width;
			
			if(this.showStat){
				// The status text is centered horizontally and placed 20 px below the animation's
				// top: with Height 163 and a 32 px image, the animation top is 65 and the text top
				// is 85.
				e.Graphics.DrawString(this.statusText,this.textFont,this.textBrush,(float)(int)(((double)this.Width-(double)textSize.Width)/2) ,(float)((Height-animatedImage.Height+40)/2));
			}
			if(this.showAnimation){
				ImageAnimator.UpdateFrames(animatedImage);
				e.Graphics.DrawImage(animatedImage,(this.Width-animatedImage.Width)/2,(this.Height-animatedImage.Height)/2);
			}
			if(this.showOSLogo){
				// Its top edge is 15 px above where a vertically centered logo would be.
				e.Graphics.DrawImageUnscaled(this.openSub,(this.Width-openSub.Width)/2,(this.Height-openSub.Height-30)/2);
			}
			
			if(this.closeState==ButtonState.STANDARD){
				// X keeps the button's distance from backRect's right edge: with backRect X 10 and
				// Width 500, closeRect X 480 and a 753 px panel, the button is drawn at
				// 753-510+480 = 723.
				e.Graphics.DrawImage(this.closeImage,this.Width-backRight+this.closeRect.X,this.closeRect.Y-this.backRect.Y,this.closeRect.Width,this.closeRect.Height);
			}else if(this.closeState==ButtonState.HOVER){
				e.Graphics.DrawImage(this.closeHImage,this.Width-backRight+this.closeHRect.X,this.closeHRect.Y-this.backRect.Y,this.closeHRect.Width,this.closeHRect.Height);	
			}else if(this.closeState==ButtonState.PRESSED){
				e.Graphics.DrawImage(this.closePImage,this.Width-backRight+this.closePRect.X,this.closePRect.Y-this.backRect.Y,this.closePRect.Width,this.closePRect.Height);	
			}
			
			StringFormat stringFormat=new StringFormat();
			stringFormat.Trimming=StringTrimming.EllipsisCharacter;
			
			//Kod odpowiedzialny za wyswietlanie tytulu okna
			//Pozycjonowanie wzgledem tekscy
			Rectangle rect=new Rectangle(this.titleTextRect.X-this.backRect.X-20,this.titleTextRect.Y-this.backRect.Y-1,this.Width-this.titleTextRect.X+this.backRect.X,this.titleTextRect.Height+3);
			// The title rectangle reaches to the panel's right edge, and EllipsisCharacter trims a
			// title that does not fit.
			e.Graphics.DrawString(titleString,textFont,textBrush,rect, stringFormat);
			stringFormat.Dispose();
		}
		
		private void SubsPanel_MouseDown(object sender, MouseEventArgs e)
		{
			Point pt=e.Location;
			int backRight=this.backRect.X+this.backRect.Width;
			
			// The comparisons are strict, so a click on the button's border pixels does not count;
			// any click outside the button is ignored.
			if(!(this.Width-backRight+this.closeRect.X<pt.X&&this.Width-backRight+this.closeRect.X+this.closeRect.Width>pt.X && this.closeRect.Y-this.backRect.Y<pt.Y && this.closeRect.Y-this.backRect.Y+this.closeRect.Height>pt.Y)){
				return;
			}
			this.Hide();
		}
		
		private void SubsPanel_MouseMove(object sender, MouseEventArgs e)
		{
			Point pt=e.Location;
			// Any hover state is cleared first, so moving off the button returns it to STANDARD on
			// the next move.
			if(this.closeState==ButtonState.HOVER){
				this.closeState=ButtonState.STANDARD;
				this.Invalidate();
			}
			
			int backRight=this.backRect.X+this.backRect.Width;
			
			if(this.Width-backRight+this.closeRect.X<pt.X && this.Width-backRight+this.closeRect.X+this.closeRect.Width>pt.X && this.closeRect.Y-this.backRect.Y<pt.Y && this.closeRect.Y-this.backRect.Y+this.closeRect.Height>pt.Y){
				// A PRESSED state is kept rather than overwritten by HOVER.
				if(this.closeState!=ButtonState.PRESSED){
					this.closeState=ButtonState.HOVER;
				}
				this.Invalidate(new Rectangle(this.Width-backRight+this.closeRect.X,this.closeRect.Y-this.backRect.Y,this.closeRect.Width,this.closeRect.Height));
				return;
			}
		}
		
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Adds kantarisList1 hidden at y 35, anchored to the top, left and right so it widens with
		/// the panel.
		/// </summary>
		private void InitializeComponent() {
			this.kantarisList1 = new kantarisList();
			this.SuspendLayout();
			// 
			// kantarisList1
			// 
			this.kantarisList1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
			            | AnchorStyles.Right)));
			this.kantarisList1.BackColor = Color.Transparent;
			this.kantarisList1.Location = new Point(0, 35);
			this.kantarisList1.Name = "kantarisList1";
			this.kantarisList1.playingIndex = -1;
			this.kantarisList1.Size = new Size(750, 122);
			this.kantarisList1.TabIndex = 0;
			this.kantarisList1.Visible = false;
			// 
			// SubsPanel
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.kantarisList1);
			this.Name = "SubsPanel";
			this.Size = new Size(753, 163);
			this.MouseDown += new MouseEventHandler(this.SubsPanel_MouseDown);
			this.MouseMove += new MouseEventHandler(this.SubsPanel_MouseMove);
			this.ResumeLayout(false);
		}
		
		internal kantarisList kantarisList1;
	}
}
