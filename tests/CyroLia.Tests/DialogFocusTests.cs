using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CyroLia.Tests {
    public class DialogFocusTests {
        [Fact]
        public void KeysComeBackToTheFormWhenTheFileStreamOrAboutDialogCloses() {
            MainFormFixture.Run(f => {
                // Each dialog is cancelled from its own modal loop once it is up.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) => {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
                    if (dialog != null) dialog.Close();
                };
                timer.Start();
                foreach (string open in new[] { "openFile", "openStream", "aboutShow" }) {
                    f.Form.Focus();
                    typeof(Kantaris).GetMethod(open, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f.Form, null);
                    // The focus comes back through BeginInvoke, so the loop is pumped until it lands.
                    for (int i = 0; i < 40 && !f.Form.ContainsFocus; i++) f.Pump();
                    Assert.True(f.Form.ContainsFocus, open);
                }
                timer.Stop();
                // The file dialog's form is gone, so the playback keys are not held back.
                Assert.False(Kantaris.fileForm.Visible);
            });
        }

        static System.Collections.Generic.IEnumerable<Control> all(Control c) {
            return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(all));
        }

        [Fact]
        public void FolderPickerClosedAfterAFolderWasClickedChoosesNothing() {
            var ff = new GUI.FileForm();
            ff.Show();
            // Once the picker is up, a folder is clicked in its tree, and then the picker's window
            // is closed.
            int step = 0;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
                if (dialog == null) return;
                TreeView tree = all(dialog).OfType<TreeView>().Single();
                if (step == 0) tree.Nodes[0].Expand();
                else if (step == 1) tree.SelectedNode = tree.Nodes[0].Nodes[0];
                else dialog.Close();
                step++;
            };
            timer.Start();
            try {
                Assert.Null(ff.openFolder());
            } finally {
                timer.Stop();
                ff.Close();
            }
        }
    }
}
