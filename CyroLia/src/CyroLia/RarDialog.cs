using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// The dialog RarControl shows for a compressed archive: the folder to extract to, the options,
    /// the progress and the extract button. RarControl handles the button and fills the rest.
    /// </summary>
    public class RarDialog : Form
    {
        internal GroupBox groupBox2;
        private Label label1;
        internal TextBox textBox1;
        internal CheckBox checkBox1;
        internal CheckBox checkBox2;
        internal ProgressBar progressBar1;
        internal Button extract;

        public RarDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enter anywhere in the dialog presses extract, its AcceptButton. Escape is not bound, as
        /// no CancelButton is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new GroupBox();
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.checkBox1 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.progressBar1 = new ProgressBar();
            this.extract = new Button();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Controls.Add(this.checkBox1);
            this.groupBox2.Controls.Add(this.checkBox2);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Size = new System.Drawing.Size(360, 110);
            this.groupBox2.Text = "Extract";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Size = new System.Drawing.Size(340, 16);
            this.label1.Text = "Destination folder:";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(10, 40);
            this.textBox1.Size = new System.Drawing.Size(340, 20);
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(10, 64);
            this.checkBox1.Size = new System.Drawing.Size(340, 20);
            this.checkBox1.Text = "Skip existing files";
            // 
            // checkBox2
            // 
            this.checkBox2.Location = new System.Drawing.Point(10, 84);
            this.checkBox2.Size = new System.Drawing.Size(340, 20);
            this.checkBox2.Text = "Open the folder when done";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 132);
            this.progressBar1.Size = new System.Drawing.Size(270, 23);
            // 
            // extract
            // 
            this.extract.Location = new System.Drawing.Point(292, 132);
            this.extract.Size = new System.Drawing.Size(80, 23);
            this.extract.Text = "Extract";
            // 
            // RarDialog
            // 
            this.AcceptButton = this.extract;
            this.ClientSize = new System.Drawing.Size(384, 167);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.extract);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "RAR archive";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
