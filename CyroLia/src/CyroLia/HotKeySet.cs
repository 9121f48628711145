/*
 * Edits one hotkey as a main key plus Ctrl, Alt and Shift check boxes, and packs them into one
 * Keys value as an int. setKeys splits an int into the boxes and the stored main key, a key press
 * in the read-only text box replaces the main key, and getKeys ORs the checked modifiers back on.
 */
using System.Windows.Forms;

namespace CyroLia
{
    internal class SubtitlesControl
    {
        public SubtitlesControl()
        {

        }

    }

    public class HotKeySet : UserControl
    {
        public delegate void ChangeEventDelegate(object sender, DragEventArgs e);
        public event ChangeEventDelegate ChangeEvent;

        public HotKeySet()
        {
            InitializeComponent();            
        }

        internal void setLabel(string text) {
            this.label1.Text = text;

        }

        /// <summary>
        /// The stored main key is ORed with Control, Alt and Shift for each checked box. For
        /// example, A with Ctrl and Shift checked gives (int)(Keys.A|Keys.Control|Keys.Shift).
        /// Modifiers come only from the boxes, never from the key press.
        /// </summary>
        internal int getKeys()
        {
            Keys k = keys;
            if (checkBox1.Checked)
            {
                k = k | Keys.Control;
            }
            if (checkBox2.Checked)
            {
                k = k | Keys.Alt;
            }
            if (checkBox3.Checked)
            {
                k = k | Keys.Shift;
            }
            return (int)k;
        }

        /// <summary>
        /// The main key with no modifier bits. It defaults to Keys.None until a key is pressed or
        /// setKeys runs.
        /// </summary>
        Keys keys;
        /// <summary>
        /// KeyCode carries no modifier flags, so only the base key is stored and shown, even when
        /// Ctrl or Shift is held.
        /// </summary>
        private void textBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            keys = e.KeyCode;
            this.textBox1.Text = e.KeyCode.ToString();
        }

        /// <summary>
        /// This is the inverse of getKeys. All boxes are cleared first, then each modifier bit
        /// found is checked and masked off, so only the main key is left. For example, F5|Alt
        /// checks Alt and shows F5.
        /// </summary>
        internal void setKeys(int key) {
            Keys k = (Keys)key;
            checkBox1.Checked = false;
            checkBox2.Checked = false;
            checkBox3.Checked = false;
            if ((k & Keys.Alt) == Keys.Alt)
            {
                checkBox2.Checked = true;
                k = k & ~Keys.Alt;
            }
            if ((k & Keys.Control) == Keys.Control) {
                checkBox1.Checked = true;
                k = k & ~Keys.Control;
            }
            if ((k & Keys.Shift) == Keys.Shift)
            {
                checkBox3.Checked = true;
                k = k & ~Keys.Shift;
            }
            keys = k;
            textBox1.Text = k.ToString();
        }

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
        private System.ComponentModel.IContainer components=null;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;

        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(198, 20);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(41, 17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Ctrl";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(245, 20);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(38, 17);
            this.checkBox2.TabIndex = 2;
            this.checkBox2.Text = "Alt";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(289, 20);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(47, 17);
            this.checkBox3.TabIndex = 3;
            this.checkBox3.Text = "Shift";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "label1";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(342, 18);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(89, 20);
            this.textBox1.TabIndex = 5;
            this.textBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBox1_PreviewKeyDown);
            // 
            // HotKeySet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox1);
            this.Name = "HotKeySet";
            this.Size = new System.Drawing.Size(451, 55);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
