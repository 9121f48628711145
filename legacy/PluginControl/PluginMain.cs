/*
 * A WinForms user control that raises play and add events, each carrying a title, time and
 * filename, through protected helpers that subclasses can call. It also offers init and getTitle
 * for overriding; here init does nothing and getTitle returns an empty string.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PluginControl
{
    public class PluginMain : UserControl
    {
        private IContainer components = null;

        public event PlayEventDelegate PlayEvent;
        public delegate void PlayEventDelegate(object sender,
                                                        string title,
                                                        string time,
                                                        string filename);
        public event AddEventDelegate AddEvent;
        public delegate void AddEventDelegate(object sender,
                                                        string title,
                                                        string time,
                                                        string filename);

        public PluginMain()
        {
            InitializeComponent();
        }

        protected void raisePlayEvent(string title, string time, string filename)
        {
            // Copying the event to a local first keeps a handler removed on another thread after
            // the null check from causing a null reference.
            PlayEventDelegate handler = PlayEvent;
            if (handler != null)
                handler(this, title, time, filename);
        }
        protected void raiseAddEvent(string title, string time, string filename)
        {
            AddEventDelegate handler = AddEvent;
            if (handler != null)
                handler(this, title, time, filename);
        }

        public virtual void init()
        {
        }

        public virtual string getTitle()
        {
            return "";
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
