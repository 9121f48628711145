using System;
using System.ComponentModel;

namespace CyroLia
{
    // Internet streams and the buffer that downloads them to the temporary folder.
    public partial class Kantaris
    {
        private void openStream() {
        }

        private void timerLoad_Tick(object sender, EventArgs e) {
        }

        private void bufferWorker_DoWork(object sender, DoWorkEventArgs e) {
        }

        private void bufferWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
        }

        private void bufferWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        }
    }
}
