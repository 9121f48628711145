/*
 * Hosts a 3D cover view above a thin control strip and hands the host a streamed play item when a
 * cover's trailer is chosen. The host calls init, which builds the child controls, wires their
 * events, sets up 3D and starts a 15 ms timer. While the control is visible, each tick renders the
 * covers and advances the strip's heartbeat. The strip's move and stop events steer the covers.
 * When the cover view finishes, the loading text becomes a hint that the next mouse-wheel turn
 * clears.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PlayUtilities;

namespace CyroLia
{
    public class AppleTrailers : PluginControl.PluginMain
    {
        private System.ComponentModel.IContainer components=null;
        private DXcovers directxCovers1;
        private CoverControl coverControl1;

        /// <summary>
        /// Shown by init, so setStatusMessage only changes the displayed text if it is called
        /// before init.
        /// </summary>
        private string sMessage = "Loading 3D environment...";
        /// <summary>
        /// Shown when the cover view raises FinishedEvent, so setInfoMessage must be called before
        /// that to take effect.
        /// </summary>
        private string iMessage = "Use mouse wheel to move right and left";
        /// <summary>
        /// Set before 3D setup runs, so hasInit reports true even when the graphics card is
        /// rejected.
        /// </summary>
        private bool initiate = false;
        private System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer fps = new System.Windows.Forms.Timer();

        public AppleTrailers()
        {
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    {
                    components.Dispose();
                    }
                // The render timer is not in components; disposing it stops its ticks.
                fps.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Control Initialization
        /// <summary>
        /// Child controls are only created here, so every other member that touches them must run
        /// after init. The 1024x768 cover size is replaced in init, and the strip's Location is
        /// overridden by its bottom docking.
        /// </summary>
        private void InitializeComponent()
			{
            this.directxCovers1 = new DXcovers();
            this.coverControl1 = new CyroLia.CoverControl();
            this.SuspendLayout();
            // 
            // AppleTrailers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.coverControl1);
            this.Controls.Add(this.directxCovers1);
            this.Name = "AppleTrailers";
            this.Size = new System.Drawing.Size(792, 412);
            this.ResumeLayout(false);
            // 
            // directxCovers1
            // 
            this.directxCovers1.Location = new System.Drawing.Point(0, 0);
            this.directxCovers1.Name = "directxCovers1";
            this.directxCovers1.Size = new System.Drawing.Size(1024, 768);
            this.directxCovers1.TabIndex = 0;
            // 
            // coverControl1
            // 
            this.coverControl1.Location = new System.Drawing.Point(0, this.Height - 28);
            this.coverControl1.Name = "coverControl1";
            this.coverControl1.Dock = DockStyle.Bottom;
            this.coverControl1.Size = new System.Drawing.Size(680, 18);
            this.coverControl1.TabIndex = 1;
			}
		#endregion

        public override bool hasInit()
        {
            return initiate;
        }

        public override string getTitle()
        {
            return "MOVIE TRAILERS";
        } 

        public override void init()
        {
            InitializeComponent();
            initiate = true;
            // Opaque with AllPaintingInWmPaint skips background erasing, which keeps the cover
            // view from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            coverControl1.setText(sMessage);

            this.Resize += new EventHandler(AppleTrailers_Resize);
            directxCovers1.FinishedEvent += new DXcovers.FinishedEventDelegate(directxCovers1_FinishedEvent);
            directxCovers1.TrailerEvent += new DXcovers.TrailerEventDelegate(directxCovers1_TrailerEvent);
            coverControl1.MoveRightEvent += new CoverControl.MoveRightEventDelegate(coverControl1_MoveRightEvent);
            coverControl1.MoveLeftEvent += new CoverControl.MoveLeftEventDelegate(coverControl1_MoveLeftEvent);
            coverControl1.StopEvent += new CoverControl.StopEventDelegate(coverControl1_StopEvent);
            directxCovers1.MouseEnter += new EventHandler(directxCovers1_MouseEnter);

            t.Stop();
            // If init3D or the cover init throws, the timer is never started, so nothing renders
            // and only the error text remains.
            try
            {
                coverControl1.init3D();
                directxCovers1.init();
                // Leaves 18 pixels for the strip; a 792x412 control gives a 792x394 cover view.
                this.directxCovers1.Size = new System.Drawing.Size(this.Width, this.Height - 18);                
                fps.Interval = 15;
                fps.Tick += new EventHandler(fps_Tick);
                fps.Start();
            }
            catch (Exception)
            {
                coverControl1.setText("Graphics card is not supported");
            }
        }

        void fps_Tick(object sender, EventArgs e)
        {
            // Rendering is skipped while the control is hidden, but the timer keeps ticking.
            if (this.Visible)
            {
                directxCovers1.render();
                coverControl1.d3DApp1.Heartbeat();
            }
        }

        void directxCovers1_MouseEnter(object sender, EventArgs e)
        {
            directxCovers1.Focus();
        }

        void coverControl1_StopEvent(object sender, EventArgs e)
        {
            directxCovers1.stopMovement();
        }

        void coverControl1_MoveLeftEvent(object sender, EventArgs e)
        {
            directxCovers1.moveLeft();
        }

        void coverControl1_MoveRightEvent(object sender, EventArgs e)
        {
            directxCovers1.moveRight();
        }

        void directxCovers1_TrailerEvent(object sender, EventArgs e)
        {
            PlayUtilities.PlayItem play_item = new PlayUtilities.PlayItem();
            play_item.filename = directxCovers1.getStreamURL();
            // The stream URL also serves as the title.
            play_item.title = directxCovers1.getStreamURL();
            play_item.stream = true;
            play_item.buffer = true;
            raisePlayEvent(play_item);                  
        }

        void AppleTrailers_Resize(object sender, EventArgs e)
        {
            this.directxCovers1.Size = new System.Drawing.Size(this.Width, this.Height - 18);            
        }

        void directxCovers1_FinishedEvent(object sender, EventArgs e)
        {
            coverControl1.setText(iMessage);
            // The wheel handler is attached only now, so scrolling during loading does not clear
            // the loading text.
            directxCovers1.MouseWheel += new MouseEventHandler(directxCovers1_MouseWheel);
        }

        void directxCovers1_MouseWheel(object sender, MouseEventArgs e)
        {
            coverControl1.setText("");
            // A fresh delegate still detaches the handler because delegates match by target and
            // method, so only the first wheel turn clears the hint.
            directxCovers1.MouseWheel -= new MouseEventHandler(directxCovers1_MouseWheel);
        }

        internal void setStatusMessage(string p)
        {
            sMessage = p;
        }

        internal void setInfoMessage(string p)
        {
            iMessage = p;
        }
    }
}
