using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using PlayUtilities;

namespace CyroLia
{
    // Internet streams and the buffer that downloads them to the temporary folder.
    public partial class Kantaris
    {
        // Bytes of a buffered stream that must be there before its copy starts playing, unless
        // the whole stream has arrived sooner.
        private const int bufferStart = 256 * 1024;

        /// <summary>
        /// Asks for a stream URL. Play adds it to the playlist as a stream and plays it, Buffer
        /// adds it as a buffered stream, which is downloaded to the temporary folder first.
        /// </summary>
        private void openStream() {
            Form dialog = new Form();
            dialog.Text = streamString;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ShowInTaskbar = false;
            dialog.ClientSize = new Size(400, 92);
            Label urlLabel = new Label() { Text = streamString, Location = new Point(10, 10), AutoSize = true };
            TextBox urlBox = new TextBox() { Text = "http://", Location = new Point(10, 30), Width = 380 };
            Button playButton = new Button() { Text = playString, DialogResult = DialogResult.OK, Location = new Point(150, 60) };
            Button buffButton = new Button() { Text = buffString, DialogResult = DialogResult.Yes, Location = new Point(230, 60) };
            Button cancelButton = new Button() { Text = cancelString, DialogResult = DialogResult.Cancel, Location = new Point(310, 60) };
            dialog.Controls.AddRange(new Control[] { urlLabel, urlBox, playButton, buffButton, cancelButton });
            dialog.AcceptButton = playButton;
            dialog.CancelButton = cancelButton;
            // In fullscreen the main window would cover the dialog.
            dialog.TopMost = fullScreen;
            DialogResult result = dialog.ShowDialog(this);
            string url = urlBox.Text.Trim();
            dialog.Dispose();
            // Under Mono the keys stay with the closed dialog; the form takes them back.
            Focus();
            if (result == DialogResult.Cancel || url.Length == 0)
                return;
            // As fileHandler: into an empty list the add plays it.
            int index = playlistcontrol1.count;
            playlistcontrol1.add(new PlayItem() { filename = url, stream = true, buffer = result == DialogResult.Yes });
            playlistcontrol1.updateList();
            if (index > 0)
                playlistcontrol1.playIndex(index);
        }

        /// <summary>
        /// Where a buffered file is copied, as playlistcontrol1_PlayEvent reads it: a URL under its
        /// last segment, anything else as "buffer".
        /// </summary>
        private static string bufferPath(string source) {
            if (source.Contains("/"))
                return Path.GetTempPath() + "kantaris\\" + source.Substring(source.LastIndexOf('/') + 1);
            return Path.GetTempPath() + "kantaris\\buffer";
        }

        /// <summary>
        /// Plays the buffered copy once: when enough of it is there or the download has ended. A
        /// buffer asked to stop is not played.
        /// </summary>
        private void timerLoad_Tick(object sender, EventArgs e) {
            if (bufferStop)
            {
                timerLoad.Stop();
                return;
            }
            if (bufferBytes < bufferStart && bufferWorker.IsBusy)
                return;
            timerLoad.Stop();
            bufferLoaded = true;
            outputWindow.load(new PlayItem() { filename = bufferPath(currBuffer) });
        }

        /// <summary>
        /// Copies the URL or file in the argument to the temporary kantaris folder, reporting the
        /// bytes copied, until the end or until the buffer is asked to stop.
        /// </summary>
        private void bufferWorker_DoWork(object sender, DoWorkEventArgs e) {
            string source = (string)e.Argument;
            Directory.CreateDirectory(Path.GetTempPath() + "kantaris");
            Stream input;
            if (source.Contains("://"))
                input = WebRequest.Create(source).GetResponse().GetResponseStream();
            else
                input = File.OpenRead(source);
            // The player reads the copy while it grows.
            using (input)
            using (FileStream output = new FileStream(bufferPath(source), FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
            {
                byte[] buffer = new byte[65536];
                long copied = 0;
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (bufferStop || bufferWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    output.Write(buffer, 0, n);
                    output.Flush();
                    copied += n;
                    bufferWorker.ReportProgress(0, copied);
                }
            }
        }

        private void bufferWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            bufferBytes = (int)(long)e.UserState;
            if (!bufferLoaded && !timerLoad.Enabled)
                timerLoad.Start();
        }

        /// <summary>
        /// A file that waited for this buffer is buffered next; a failed download shows its error
        /// as the title.
        /// </summary>
        private void bufferWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (waitingFile != "")
            {
                timerLoad.Stop();
                bufferStop = false;
                bufferLoaded = false;
                bufferBytes = 0;
                startTime = DateTime.Now;
                currBuffer = waitingFile;
                waitingFile = "";
                bufferWorker.RunWorkerAsync(currBuffer);
            }
            else if (e.Error != null)
            {
                timerLoad.Stop();
                controlPanel.titleText = e.Error.Message;
                controlPanel.Invalidate();
            }
        }
    }
}
