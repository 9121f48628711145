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
                Assert.False(Kantaris.ff.Visible);
            });
        }
    }
}
