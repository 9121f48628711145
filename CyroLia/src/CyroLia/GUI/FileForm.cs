/*
 * Wraps the program's file pickers in an invisible form that stays out of the taskbar. Each
 * internal method shows one preset open, folder or save dialog owned by this form and returns the
 * chosen path, or null when the user cancels. The constructor sets the media and subtitle filters
 * only after InitializeComponent has created the dialogs, so that order must stay. When the form
 * closes, it hands focus back to the main window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyroLia.GUI {
    public class FileForm : System.Windows.Forms.Form {
        System.ComponentModel.IContainer components;
        System.Windows.Forms.OpenFileDialog openFileDialog;
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        System.Windows.Forms.OpenFileDialog openSubDialog;
        System.Windows.Forms.SaveFileDialog saveFileDialog1;
        System.Windows.Forms.SaveFileDialog saveFileDialog;
        System.Windows.Forms.OpenFileDialog openFileDialog1;
        System.Windows.Forms.SaveFileDialog saveFileDialog2;

        public delegate void FileEventDelegate (object sender, System.Windows.Forms.DragEventArgs e);
        public event FileEventDelegate FileEvent;


        public FileForm () {
            InitializeComponent ();
            // Filter text alternates a label and a pattern list around '|', giving six entries
            // here. With the default FilterIndex of 1, the dialog opens on the first entry, the
            // combined media list.
            openFileDialog.Filter = "Media files | *.asf;*.avi;*.a52;*.aac;*.ac3;*.dts;" +
                "*.divx;*.dv;*.flac;*.flv;*.gxf;*.m1*;*.m2*;*.m4*;*.mkv;*.mov;*.mp*;*.cda;*.mts;*.mxf;*.og*;*.ps;" +
                "*.rm;*.rmvb;*.ts;*.vob;*.wmv;*.mka;*.mod;*.oma;*.spx;*.wav;*.wma;*.xm;*.mid;*.midi;*.m3u;*.pls;*.asx;" +
                "| Video files | *.asf;*.avi;*.divx;*.dv;*.flv;*.gxf;" +
                "*.m1v;*.m2v;*.m2ts;*.m4v;*.mkv;*.mov;*.mp2;*.mp4;*.mpeg;*.mpeg1;*.mpeg2;*.mpeg4;*.mpg;*.mts;*.mxf;" +
                "*.ogg;*.ogm;*.ogv;*.ogx;*.ps;*.rm;*.rmvb;*.ts;*.vob;*.wmv" +
                "| Audio files | *.a52;*.aac;*.ac3;*.dts;*.flac;*.m4a;*.m4p;*.mka;*.mod;*.mp1;" +
                "*.mp2;*.mp3;*.oga;*.ogg;*.oma;*.spx;*.cda;*.wav;*.wma;*.xm;*.mid;*.midi;*.m3u;*.pls;*.asx" +
                "| RAR files | *.rar" +
                "| DVD images (.iso) | *.iso" +
                "| All files | *.*";

            // Two entries: subtitle formats first, then all files.
            openSubDialog.Filter = "Subtitle files | *.cdg;*.idx;*.srt;*.sub;*.utf;*.ass;*.ssa;*.aqt;" +
                "*.jss;*.psb;*.rt;*.smi" +
                "| All files | *.*";
        }


        /// <summary>
        /// Returns every selected path, because Multiselect is set on this dialog in
        /// InitializeComponent; null means the user cancelled.
        /// </summary>
        internal string[] openFile () {
            if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowDialog (this))
                return openFileDialog.FileNames;

            return null;
        }

        internal string openFolder () {
            // Returns null when the dialog is cancelled, whatever SelectedPath holds.
            if (System.Windows.Forms.DialogResult.OK == folderBrowserDialog1.ShowDialog (this))
                return folderBrowserDialog1.SelectedPath;

            return null;
        }

        /// <summary>
        /// Gives only FileName, which holds the first selected path even though this dialog allows
        /// multiple selection.
        /// </summary>
        internal string openSubtitles () {
            if (System.Windows.Forms.DialogResult.OK == openSubDialog.ShowDialog (this))
                return openSubDialog.FileName;

            return null;
        }

        /// <summary>
        /// Save picker limited to .srt; it returns the chosen path or null and creates no file
        /// itself.
        /// </summary>
        internal string saveSubtitles () {
            if (System.Windows.Forms.DialogResult.OK == saveFileDialog1.ShowDialog (this))
                return saveFileDialog1.FileName;

            return null;
        }

        /// <summary>
        /// Playlist saving uses saveFileDialog2, which is filtered to .m3u.
        /// </summary>
        internal string savePlaylist () {
            if (System.Windows.Forms.DialogResult.OK == saveFileDialog2.ShowDialog (this))
                return saveFileDialog2.FileName;

            return null;
        }

        internal string openPlaylist () {
            if (System.Windows.Forms.DialogResult.OK == openFileDialog1.ShowDialog (this))
                return openFileDialog1.FileName;

            return null;
        }

        /// <summary>
        /// Under Mono the keys stay with the closed form: the main window takes them back, so its
        /// hot keys act again.
        /// </summary>
        protected override void OnFormClosed (FormClosedEventArgs e) {
            base.OnFormClosed (e);
            // Kantaris.windowHandle is turned back into a control; FromHandle yields null if no
            // control in this process owns that handle, and then the focus step is skipped.
            Control main = Control.FromHandle (new System.IntPtr (Kantaris.windowHandle));
            // BeginInvoke queues Focus on the main window's thread, so it runs after this close
            // has finished rather than during it.
            if (main != null)
                main.BeginInvoke (new MethodInvoker (delegate { main.Focus (); }));
        }

        /// <summary>
        /// Clean up any resources being used. disposing true if managed resources should be disposed; otherwise, false.
        /// </summary>
        protected override void Dispose (bool disposing) {
            // components is disposed only on an explicit Dispose call; the base cleanup runs in
            // both cases.
            if (disposing && components != null) 
                components.Dispose ();

            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code
        void InitializeComponent () {
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog ();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog ();
            this.openSubDialog = new System.Windows.Forms.OpenFileDialog ();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog ();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog ();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog ();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog ();
            // Layout is suspended while properties are set and resumed at the end without forcing
            // a layout pass.
            this.SuspendLayout ();
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            // 
            // openSubDialog
            // 
            this.openSubDialog.Multiselect = true;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Subtitle(.srt)|*.srt";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "M3U Playlist|*.m3u";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // Limits the playlist picker to .m3u, .pls, .asx, .xspf and .cda files.
            this.openFileDialog1.Filter = "Playlist|*.m3u;*.pls;*.asx;*.xspf;*.cda";
            // 
            // saveFileDialog2
            // 
            this.saveFileDialog2.Filter = "Playlist|*.m3u";
            // 
            // FileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            // Controls scale by font size relative to the 6x13 base set on the line above.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size (284, 262);
            this.Name = "FileForm";
            // Opacity 0 together with ShowInTaskbar false keeps the form itself unseen, so only
            // the dialogs it owns appear.
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.Text = "FileForm";
            this.ResumeLayout (false);

        }
        #endregion
    }
}
