/*
 * Opens a RAR archive, either a single file or a multi-volume set, and reads the first entry's
 * header. If that entry is stored, the archive is handed on unchanged; otherwise a RarDialog is
 * shown so the user can pick a destination and extract. OpenRarFile must run first: it points
 * fileName at the first volume, creates the Unrar instance and the dialog, and wires the dialog's
 * extract button to extract. extract opens the archive again, walks every header, writes the
 * entries that resolve inside the destination folder, and reports through ExtractionCompleteEvent
 * or ErrorEvent. compressedFile carries the result to listeners.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace CyroLia
{
    class RarControl
    {
        private Unrar unrar;
        private string fileName = "";
        /// <summary>
        /// Holds the first volume's path when the first entry is stored, or the destination folder
        /// once extract has run.
        /// </summary>
        public string compressedFile = "";
        private double percentComplete;
        private bool isready;
        private RarDialog dialog;
        public delegate void NoExtractionEventDelegate(object sender, EventArgs e);
        public event NoExtractionEventDelegate NoExtractionEvent;
        public delegate void ExtractionCompleteEventDelegate(object sender, EventArgs e);
        public event ExtractionCompleteEventDelegate ExtractionCompleteEvent;
        public delegate void ExtractErrorEventDelegate(object sender, EventArgs e);
        public event ExtractErrorEventDelegate ErrorEvent;

        /// <summary>
        /// Each call builds a fresh dialog and a fresh Unrar, so earlier settings are not carried
        /// over; the click handler is wired here, before the dialog can be shown.
        /// </summary>
        public void OpenRarFile(string fileName) {
            percentComplete = 0;
            isready = false;
            dialog = new RarDialog();
            dialog.extract.Click += new EventHandler(extract_Click);
            this.fileName = fileName;
            long length = 0;
            DirectoryInfo d; FileInfo[] f;
            // A name containing .part is treated as one volume of a set, and fileName is moved to
            // that set's first volume.
            if (fileName.ToLower().Contains(".part")) {
                // fileName must contain a directory separator; otherwise LastIndexOf returns -1 and
                // Substring throws.
                d = new DirectoryInfo(fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar)));
                // The search pattern keeps the name up to and including the dot before "part". For
                // C:\dl\movie.part1.rar the last separator is at 5 and ".part" at 11, so
                // Substring(6, 6) gives "movie." and the pattern is "movie.*rar".
                f = d.GetFiles(fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1, fileName.ToLower().LastIndexOf(".part") - fileName.LastIndexOf(Path.DirectorySeparatorChar)) + "*rar");
                for (int i = 0; i < f.Length; i++) {
                    if (f[i].Name.ToLower().EndsWith("rar")) {
                        length += f[i].Length;
                        // Only volumes numbered 1, 01 or 001 are recognised as first; if none
                        // matches, the name that was passed in stays.
                        if ((f[i].Name.ToLower().Contains(".part1.") || f[i].Name.ToLower().Contains(".part01.") || f[i].Name.ToLower().Contains(".part001."))) this.fileName = f[i].FullName;
                    }
                }
            }
            else {
                d = new DirectoryInfo(fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar)));
                // The name loses its last three characters except one. For C:\dl\movie.rar, 15 - 3
                // - 5 = 7 gives "movie.r", so the pattern "movie.r*" also matches volumes such as
                // movie.r00.
                f = d.GetFiles(fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1, fileName.Length - 3 - fileName.LastIndexOf(Path.DirectorySeparatorChar)) + "*");
                for (int i = 0; i < f.Length; i++) length += f[i].Length;
            }
            unrar = new Unrar();
            unrar.ExtractionProgress += new ExtractionProgressHandler(unrar_ExtractionProgress);
            unrar.Open(this.fileName, Unrar.OpenMode.Extract);
            unrar.ReadHeader();
            // Only the header was needed: extract opens the archive again, and a stored one is
            // handed on by its name.
            unrar.Close();
            // Only the first entry's header is examined. A stored entry raises NoExtractionEvent
            // without showing a dialog; any other entry opens the dialog with the archive's folder
            // as the default destination.
            if (unrar.CurrentFile.Method == 0x30) {
                // The first volume is handed on; the search does not list the volumes in order.
                compressedFile = this.fileName;
                if (NoExtractionEvent != null) NoExtractionEvent(this, new EventArgs());
            }
            else {
                dialog.textBox1.Text = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar));
                dialog.Show();
            }
        }

        private void extract_Click(object sender, EventArgs e) {
            extract();
        }

        void unrar_ExtractionProgress(object sender, ExtractionProgressEventArgs e) {
            if (dialog != null) {
                // Messages are pumped after each update so the bar repaints and the dialog stays
                // responsive while extract runs on this same thread. Without a dialog the archive
                // is closed instead.
                dialog.progressBar1.Value = (int)unrar.CurrentFile.PercentComplete;
                Application.DoEvents();
            }
            else unrar.Close(); 
        }

        void unrar_MissingVolume(object sender, MissingVolumeEventArgs e) {
            if (ErrorEvent != null) ErrorEvent(this, new EventArgs());
        }

        private void extract() {
            dialog.groupBox2.Enabled = false;
            dialog.extract.Enabled = false;
            dialog.progressBar1.Value = 0;
            // The destination is the chosen folder plus the first volume's name up to its last
            // dot. For example, C:\out and C:\dl\movie.part1.rar give C:\out\movie.part1.
            unrar.DestinationPath = dialog.textBox1.Text + "\\" + fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1, fileName.LastIndexOf(".") - fileName.LastIndexOf(Path.DirectorySeparatorChar) - 1);
            compressedFile = unrar.DestinationPath;
            DirectoryInfo d = new DirectoryInfo(compressedFile);
            if (!d.Exists) d.Create();
            // открываем архив
            try {
                unrar.Open(fileName, Unrar.OpenMode.Extract);
                // пока в архиве есть файлы
                while (unrar.ReadHeader()) {
                    // Reading stops once the dialog reference is gone.
                    if (dialog == null) break;
                    // распаковываем
                    if (!IsInsideFolder(unrar.DestinationPath, unrar.CurrentFile.FileName)) continue;
                    // An entry is written unless a file of that name already exists and checkBox1
                    // is ticked, so ticking that box keeps existing files.
                    if (!new FileInfo(unrar.DestinationPath + "\\" + unrar.CurrentFile.FileName).Exists || !dialog.checkBox1.Checked) unrar.Extract();
                }
                // закрываем архив
                unrar.Close();
                dialog.Close();

                // The path is quoted so that a destination containing spaces reaches Explorer as
                // one argument.
                if (dialog.checkBox2.Checked) {
                    ProcessStartInfo info = new ProcessStartInfo("explorer.exe");
                    info.Arguments = "\"" + compressedFile + "\"";
                    System.Diagnostics.Process.Start(info);
                }

                // Raised only when the whole loop finishes; an exception ends extraction with
                // ErrorEvent instead.
                if (ExtractionCompleteEvent != null) ExtractionCompleteEvent(this, new EventArgs());

            }
            catch (Exception) {
                // The archive is closed and the dialog enabled again, so another folder can be tried.
                unrar.Close();
                dialog.groupBox2.Enabled = true;
                dialog.extract.Enabled = true;
                if (ErrorEvent != null) ErrorEvent(this, new EventArgs());
            }

        }

        /// <summary>
        /// With folder C:\out, entry a\b.txt resolves to C:\out\a\b.txt and passes, while ..\b.txt
        /// resolves to C:\b.txt and fails. The added trailing separator stops C:\output from
        /// matching C:\out. Case is ignored, and any path error returns false, which skips the
        /// entry.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName) {
            try {
                string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string target = Path.GetFullPath(Path.Combine(basePath, entryName));
                return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception) {
                return false;
            }
        }

        internal int getProgress() {
            return (int)percentComplete;
        }

        /// <summary>
        /// The flag is read and cleared in one step, so after a true is returned the next call sees
        /// false.
        /// </summary>
        internal bool isReady() {
            bool ret = isready;
            isready = false;
            return ret;
        }
    }
}
