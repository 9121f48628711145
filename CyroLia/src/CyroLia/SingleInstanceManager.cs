/*
 * Starts the application through the Visual Basic application model, as a single instance when the
 * saved OpenInSameWindow setting is on. The first launch makes a Kantaris form the main form, and
 * later launches are handed to that same form.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace CyroLia
{
    public class SingleInstanceManager : WindowsFormsApplicationBase
    {
        Kantaris app;
        public SingleInstanceManager()
        {
            IsSingleInstance = Properties.Settings.Default.OpenInSameWindow;
        }
        protected override bool OnStartup(StartupEventArgs e)
        {
            app = new Kantaris(e);
            // The base class runs the main form; a later launch then reaches OnStartupNextInstance.
            MainForm = app;
            return true;
        }
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            // Brings the running window forward, then passes the new launch's arguments to it.
            app.Activate();
            app.NextInstance(eventArgs);
        }
    }
}
