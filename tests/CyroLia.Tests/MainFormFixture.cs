using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace CyroLia.Tests {
    /// <summary>
    /// The main form made as SingleInstanceManager makes it (new Kantaris(StartupEventArgs), with
    /// fresh settings), shown and painted. Run gives it to a test on a thread of its own, because
    /// the form's close ends in Application.Exit, whose quit message would end every later message
    /// loop on the test thread.
    /// </summary>
    public sealed class MainFormFixture {
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        public Kantaris Form;

        /// <summary>
        /// Under dotnet test Application.StartupPath is the test host's folder, so the form is
        /// pointed at the test output (where the build copies the skin) before loadSkin reads it.
        /// </summary>
        class TestKantaris : Kantaris {
            public TestKantaris(StartupEventArgs e) : base(e) { }
            protected override void OnHandleCreated(EventArgs e) {
                typeof(Kantaris).GetField("startup", flags).SetValue(this, AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
                base.OnHandleCreated(e);
            }
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts to the thread that made the first one,
        /// an earlier test's, and each new control puts one back: background workers' events are
        /// posted to this test's form instead.
        /// </summary>
        internal class FormContext : SynchronizationContext {
            readonly Control form;
            public FormContext(Control form) { this.form = form; }
            public override void Post(SendOrPostCallback d, object state) { form.BeginInvoke(d, state); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        public static void Run(Action<MainFormFixture> test, params string[] args) {
            Exception failure = null;
            var thread = new Thread(() => {
                var fixture = new MainFormFixture();
                try {
                    Properties.Settings.Default.Reset();
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    fixture.Form = new TestKantaris(new StartupEventArgs(new ReadOnlyCollection<string>(args)));
                    SynchronizationContext.SetSynchronizationContext(new FormContext(fixture.Form));
                    fixture.Form.Show();
                    fixture.Pump();
                    test(fixture);
                } catch (Exception e) {
                    failure = e;
                } finally {
                    if (fixture.Form != null)
                        fixture.Form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception("Main form test failed", failure);
        }

        /// <summary>
        /// A private member of the form (controls, fields) by name.
        /// </summary>
        public T Get<T>(string field) {
            return (T)typeof(Kantaris).GetField(field, flags).GetValue(Form);
        }

        /// <summary>
        /// Calls a private method of the form, as its events call it.
        /// </summary>
        public void Call(string method, params object[] args) {
            typeof(Kantaris).GetMethod(method, flags).Invoke(Form, args);
        }

        /// <summary>
        /// Handles pending messages and paints the form, so rectangles set while painting (the
        /// title bar's menu texts) are there.
        /// </summary>
        public void Pump() {
            for (int i = 0; i < 5; i++) {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (!Form.IsDisposed)
                Form.Refresh();
            Application.DoEvents();
        }

        /// <summary>
        /// A left click at p through the control's own mouse handlers.
        /// </summary>
        public void Click(Control control, Point p) {
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            typeof(Control).GetMethod("OnMouseDown", flags).Invoke(control, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", flags).Invoke(control, new object[] { e });
            Pump();
        }

        public static Point Center(Rectangle r) {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }
    }
}
