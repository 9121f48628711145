/*
 * Tests the save button of SyncPanel without the main form. A panel gets a save image and a
 * subtitle through its private members, and a press on the save button is simulated by calling
 * OnMouseDown directly. A Windows Forms timer closes any modal dialog the press opens, so the test
 * is not blocked. One test checks that saving twice with an offset leaves the loaded subtitle's
 * times untouched. The other checks that unreadable offset text opens no dialog and changes
 * nothing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorvorio.SubtitleEdit.Logic;
using Xunit;

namespace CyroLia.Tests {
    public class SyncPanelTests {
        static TimeCode at(double ms) { return new TimeCode(TimeSpan.FromMilliseconds(ms)); }

        [Fact]
        public void SavingTwiceLeavesTheLiveSubtitleUnshifted() {
            var sub = new Subtitle();
            sub.Paragraphs.Add(new Paragraph(at(1000), at(2000), "a"));
            sub.Paragraphs.Add(new Paragraph(at(5000), at(6000), "b"));
            var panel = new SyncPanel();
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // A save button the mouse can hit (its size comes from the skin image).
            typeof(SyncPanel).GetField("saveImage", flags).SetValue(panel, new Bitmap(40, 20));
            // loadSubs is private, so the subtitle is handed to the panel by reflection.
            typeof(SyncPanel).GetMethod("loadSubs", flags).Invoke(panel, new object[] { sub });
            // An offset of −1.5 s. Applied to the live subtitle, it would move the starts to −500
            // and 3500 after one save, and to −2000 and 2000 after two.
            panel.Controls.OfType<TimeUpDown>().Single().SetTotalMilliseconds(-1500);
            // The save dialog is cancelled as soon as it is up.
            var timer = new Timer { Interval = 100 };
            // The timer's ticks run on this thread while the modal dialog's own message loop is
            // running, which is how the dialog gets closed.
            timer.Tick += (s, e) => {
                // The list is copied first, because closing a form changes Application.OpenForms
                // during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Modal) f.Close();
            };
            timer.Start();
            var onMouseDown = typeof(Control).GetMethod("OnMouseDown", flags);
            for (int i = 0; i < 2; i++)
                onMouseDown.Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 125, 0) });
            timer.Stop();
            // Both starts are still at their loaded values, so neither save shifted the subtitle
            // the player shows.
            Assert.Equal(new[] { 1000.0, 5000.0 }, sub.Paragraphs.Select(p => p.StartTime.TotalMilliseconds));
        }

        [Fact]
        public void SavingWhileTheTimeFieldHoldsNoTimeOpensNoDialogAndKeepsThePanel() {
            var sub = new Subtitle();
            sub.Paragraphs.Add(new Paragraph(at(1000), at(2000), "a"));
            var panel = new SyncPanel();
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(SyncPanel).GetField("saveImage", flags).SetValue(panel, new Bitmap(40, 20));
            typeof(SyncPanel).GetMethod("loadSubs", flags).Invoke(panel, new object[] { sub });
            // "soon" holds no time; GetTotalMilliseconds returns null for it, as SubtitleTests
            // shows.
            panel.Controls.OfType<TimeUpDown>().Single().Text = "soon";
            bool dialog = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Modal) { dialog = true; f.Close(); }
            };
            timer.Start();
            // The timer is stopped even if the handler throws, so it does not run into the next
            // test.
            try {
                typeof(Control).GetMethod("OnMouseDown", flags).Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 125, 0) });
            } finally {
                timer.Stop();
            }
            Assert.False(dialog);
            Assert.Equal(1000.0, sub.Paragraphs[0].StartTime.TotalMilliseconds);
        }
    }
}
