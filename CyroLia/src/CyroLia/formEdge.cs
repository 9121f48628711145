/*
 * Draws a vertical window edge from three images: the top and bottom at natural size and the
 * middle stretched between them. It also shows resize cursors based on the pointer position, and
 * isRightEdge mirrors the corner cursors.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyroLia
{
	public class formEdge : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		
		public Image middle;
		public Image top;
		public Image bottom;

		
		bool rightEdge=false;
		
		public formEdge()
		{
			InitializeComponent();
		}
		
		
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// formEdge
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "formEdge";
			this.MouseMove += new MouseEventHandler(this.formEdge_MouseMove);
			this.Resize += new EventHandler(this.formEdge_Resize);
			this.ResumeLayout(false);
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted until all three images are assigned.
			if(middle==null || top==null ||bottom==null){
				return;
			}
				e.Graphics.DrawImage(top,0,0);
				// The +1 overlaps the bottom image by one row: with Height 200 and 20 px caps, the
				// middle covers rows 20 to 180, and the bottom image starts at row 180.
				e.Graphics.DrawImage(middle,0,top.Height,this.Width,this.Height-bottom.Height-top.Height+1);
				e.Graphics.DrawImage(bottom,0,this.Height-bottom.Height);
		}
		void formEdge_Resize(object sender, EventArgs e)
		{
			this.Invalidate();
		}
		void formEdge_MouseMove(object sender, MouseEventArgs e)
		{
			// The cursor is left unchanged while the left button is held.
			if(e.Button==MouseButtons.Left){
				return;
			}
			if(e.Y<6 && rightEdge){
				this.Cursor=Cursors.SizeNESW;
				return;
			}
			if(this.Height-e.Y<6 && rightEdge){
				this.Cursor=Cursors.SizeNWSE;
				return;
			}
			if(e.Y<6){
				this.Cursor=Cursors.SizeNWSE;
				return;
			}
			if(this.Height-e.Y<6){
				this.Cursor=Cursors.SizeNESW;
				return;
			}
			if(this.Cursor==Cursors.SizeWE){
				return;
			}
			this.Cursor=Cursors.SizeWE;
			
		}
		
		internal void isRightEdge(){
			this.rightEdge=true;
		}
		
		
	}
}
