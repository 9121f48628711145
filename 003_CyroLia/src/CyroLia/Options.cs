using System;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// The settings dialog: the hot-key panel and a page for each plug-in that offers settings.
    /// Plug-ins are keyed by their file name, as in Kantaris.pluginFileNames.
    /// </summary>
    public class Options : Form
    {
        internal static string txt_pluginManager = "PLUGIN MANAGER";
        internal static string txt_Pleasewait = "Please wait";
        internal static string txt_Recommended = "Recommended";

        public delegate void SaveEventDelegate(string sender, object value);
        public event SaveEventDelegate SaveEvent;
        public delegate void EventToMainDelegate(string sender, string eventType, object value);
        public event EventToMainDelegate EventToMain;

        bool initiated;

        internal bool hasInit()
        {
            return initiated;
        }

        internal void init()
        {
            initiated = true;
        }

        internal void showPluginSettings(string pluginFile)
        {
        }

        internal void forwardEvent(string pluginFile, string eventType, object value)
        {
        }
    }
}
