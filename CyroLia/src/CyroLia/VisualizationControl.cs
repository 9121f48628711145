/*
 * Hosts a BassVis Sonique visualization plugin. While started, a 30 ms timer invalidates the
 * control, and each paint renders plugin and _stream into the control's device context. When
 * stopped, the control paints black.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Vis;

namespace CyroLia
{
	public class VisualizationControl : UserControl
	{
		#region Variables

		private IContainer components;
		/// <summary>
		/// Handles passed to BassVis on each paint while the timer runs and on each resize.
		/// </summary>
		internal int _stream, plugin;
		private Timer timerVis;

		#endregion

		#region Constructors

		public VisualizationControl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		#endregion

		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerVis = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			this.timerVis.Interval = 30;
			this.timerVis.Tick += new System.EventHandler(this.timerVis_Tick);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "VisualizationControl";
			this.Resize += new System.EventHandler(this.VisualizationControl_Resize);
			this.ResumeLayout(false);

		}

		public void start()
		{
			timerVis.Start();
		}

		public void stop()
		{
			timerVis.Stop();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (timerVis.Enabled)
			{
				IntPtr hdc = e.Graphics.GetHdc();

				BassVis.BASS_SONIQUEVIS_Render(plugin, _stream, hdc);
				e.Graphics.ReleaseHdc(hdc);
			}
			else
				e.Graphics.Clear(Color.Black);
		}

		private void VisualizationControl_Resize(object sender, EventArgs e)
		{
				// Keeps the plugin's render size equal to the control size.
				BassVis.BASS_SONIQUEVIS_Resize(plugin, Width, Height);
		}

		private void timerVis_Tick(object sender, EventArgs e)
		{
				Invalidate();
		}

		#endregion
	}
}
