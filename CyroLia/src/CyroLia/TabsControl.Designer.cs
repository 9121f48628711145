namespace CyroLia
{
    partial class TabsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerAnimate = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            //             
            // timerAnimate
            //             
            this.timerAnimate.Interval = 40;
            this.timerAnimate.Tick += new System.EventHandler(this.timerAnimate_Tick);
            //             
            // contextMenuStripMore
            //             
            this.contextMenuStripMore.Name = "contextMenuStripMore";
            this.contextMenuStripMore.Size = new System.Drawing.Size(61, 4);
            //             
            // TabsControl
            //             
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Name = "TabsControl";
            this.Size = new System.Drawing.Size(774, 41);
            this.VisibleChanged += new System.EventHandler(this.TabsControl_VisibleChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TabsControl_MouseDown);
            this.MouseLeave += new System.EventHandler(this.TabsControl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TabsControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TabsControl_MouseUp);
            this.Resize += new System.EventHandler(this.TabsControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerAnimate;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripMore;


    }
}
