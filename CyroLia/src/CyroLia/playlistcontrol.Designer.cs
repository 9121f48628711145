namespace CyroLia
{
    partial class playlistcontrol
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.playToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.shuffleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.repeatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tagsWorker = new System.ComponentModel.BackgroundWorker();
            this.kantarisList1 = new kantarisList();
            this.plControl1 = new PlControl();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playToolStripMenuItem,
            this.selectAllToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.shuffleToolStripMenuItem,
            this.repeatToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(173, 202);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // playToolStripMenuItem
            // 
            this.playToolStripMenuItem.Name = "playToolStripMenuItem";
            this.playToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.playToolStripMenuItem.Text = "Play";
            this.playToolStripMenuItem.Visible = false;
            this.playToolStripMenuItem.Click += new System.EventHandler(this.playToolStripMenuItem_Click);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.selectAllToolStripMenuItem.Text = "Select all";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click_1);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.deleteToolStripMenuItem.Text = "Remove";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.removeEvent);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem1.Text = "Add";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.addEvent);
            // 
            // shuffleToolStripMenuItem
            // 
            this.shuffleToolStripMenuItem.Name = "shuffleToolStripMenuItem";
            this.shuffleToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.shuffleToolStripMenuItem.Text = "Shuffle";
            this.shuffleToolStripMenuItem.Click += new System.EventHandler(this.shuffleToolStripMenuItem_Click);
            // 
            // repeatToolStripMenuItem
            // 
            this.repeatToolStripMenuItem.Name = "repeatToolStripMenuItem";
            this.repeatToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.repeatToolStripMenuItem.Text = "Repeat";
            this.repeatToolStripMenuItem.Click += new System.EventHandler(this.repeatToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadEvent);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveEvent);
            // 
            // tagsWorker
            // 
            this.tagsWorker.WorkerReportsProgress = true;
            this.tagsWorker.WorkerSupportsCancellation = true;
            this.tagsWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.tagsWorker_DoWork);
            this.tagsWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.tagsWorker_ProgressChanged);
            this.tagsWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.tagsWorker_RunWorkerCompleted);
            // 
            // kantarisList1
            // 
            this.kantarisList1.BackColor = System.Drawing.Color.Transparent;
            this.kantarisList1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.kantarisList1.ContextMenuStrip = this.contextMenuStrip1;
            this.kantarisList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kantarisList1.Location = new System.Drawing.Point(0, 0);
            this.kantarisList1.Name = "kantarisList1";
            this.kantarisList1.playingIndex = -1;
            this.kantarisList1.Size = new System.Drawing.Size(247, 276);
            this.kantarisList1.TabIndex = 1;
            this.kantarisList1.PlayEvent += new kantarisList.PlayEventDelegate(this.kantarisList1_PlayEvent);
            this.kantarisList1.DragEvent += new kantarisList.DragEventDelegate(this.kantarisList1_DragEvent);
            // 
            // plControl1
            // 
            this.plControl1.BackColor = System.Drawing.Color.Black;
            this.plControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plControl1.Location = new System.Drawing.Point(0, 276);
            this.plControl1.Name = "plControl1";
            this.plControl1.Size = new System.Drawing.Size(247, 94);
            this.plControl1.TabIndex = 2;
            this.plControl1.RepeatEvent += new PlControl.RepeatEventDelegate(this.plControl1_RepeatEvent);
            this.plControl1.ShuffleEvent += new PlControl.ShuffleEventDelegate(this.plControl1_ShuffleEvent);
            this.plControl1.LoadEvent += new PlControl.LoadEventDelegate(this.loadEvent);
            this.plControl1.SaveEvent += new PlControl.SaveEventDelegate(this.saveEvent);
            this.plControl1.AddEvent += new PlControl.AddEventDelegate(this.addEvent);
            this.plControl1.RemoveEvent += new PlControl.RemoveEventDelegate(this.removeEvent);
            // 
            // playlistcontrol
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.kantarisList1);
            this.Controls.Add(this.plControl1);
            this.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.DoubleBuffered = true;
            this.Name = "playlistcontrol";
            this.Size = new System.Drawing.Size(247, 370);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem playToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem shuffleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem repeatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        internal PlControl plControl1;
        private System.ComponentModel.BackgroundWorker tagsWorker;
        internal kantarisList kantarisList1;
    }
}
