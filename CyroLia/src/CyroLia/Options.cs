using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PluginControl;

namespace CyroLia
{
    /// <summary>
    /// The settings dialog: the hot-key panel and a page for each plugin that offers settings.
    /// Plugins are keyed by their file name, as in Kantaris.pluginFileNames.
    /// </summary>
    public class Options : Form
    {
        internal static string txt_pluginManager = "PLUGIN MANAGER";
        internal static string txt_Pleasewait = "Please wait";
        internal static string txt_Recommended = "Recommended";
        static string[] lines = new string[0];
        // The loaded plugins, handed over by Kantaris.addPlugins. They are static because the main
        // form makes a new Options once a closed one has been disposed.
        static List<PluginMain> plugins = new List<PluginMain>();
        static List<string> pluginFiles = new List<string>();

        public delegate void SaveEventDelegate(string sender, object value);
        public event SaveEventDelegate SaveEvent;
        public delegate void EventToMainDelegate(string sender, string eventType, object value);
        public event EventToMainDelegate EventToMain;

        // The plugin list the pages were built from; null until init has run.
        List<PluginMain> initiated;
        // pages and pageFiles are parallel: pageFiles[i] is the plugin file that offered pages[i].
        List<PluginSettings> pages = new List<PluginSettings>();
        List<string> pageFiles = new List<string>();
        // The page showPluginSettings asked for, selected when the dialog shows.
        TabPage shownPage;

        public Options()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called whenever the main form (re)loads its plugins; a dialog built from an older list
        /// reports hasInit false and init builds its pages again.
        /// </summary>
        internal static void setPlugins(List<PluginMain> pluginControls, List<string> pluginFileNames)
        {
            plugins = pluginControls;
            pluginFiles = pluginFileNames;
        }

        /// <summary>
        /// Takes the "[Key]=Text" lines of the language file: the three strings here and the
        /// hot-key labels, which init passes on.
        /// </summary>
        internal static void setLanguage(string[] languageLines)
        {
            lines = languageLines;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("[Plugin Manager]")) txt_pluginManager = lines[i].Substring(lines[i].IndexOf("=") + 1).ToUpper();
                else if (lines[i].Contains("[Please wait]")) txt_Pleasewait = lines[i].Substring(lines[i].IndexOf("=") + 1);
                else if (lines[i].Contains("[Recommended]")) txt_Recommended = lines[i].Substring(lines[i].IndexOf("=") + 1);
            }
        }

        internal bool hasInit()
        {
            return initiated != null && initiated == plugins;
        }

        /// <summary>
        /// Builds the hot-key page from the saved settings, then one page for each plugin whose
        /// getSettings() returns one.
        /// </summary>
        internal void init()
        {
            clearPages();
            hotKeyPanel = new HotKeyPanel();
            hotKeyPanel.setLanguage(lines);
            hotKeysPage.Controls.Add(hotKeyPanel);
            for (int i = 0; i < plugins.Count; i++)
            {
                PluginSettings ps = plugins[i].getSettings();
                if (ps == null)
                    continue;
                if (!ps.hasInit())
                    ps.init();
                string title = ps.getTitle();
                if (title == "")
                    title = plugins[i].getTitle();
                TabPage tp = new TabPage(title);
                tp.AutoScroll = true;
                ps.Dock = DockStyle.Fill;
                tp.Controls.Add(ps);
                tabControl.TabPages.Add(tp);
                ps.SaveEvent += new PluginSettings.SaveEventDelegate(page_SaveEvent);
                ps.EventToMain += new PluginSettings.EventToMainDelegate(page_EventToMain);
                pages.Add(ps);
                pageFiles.Add(pluginFiles[i]);
            }
            initiated = plugins;
        }

        /// <summary>
        /// Removes the hot-key panel and the plugin pages. The pages belong to their plugins and
        /// may be handed out again, so they are only taken off, never disposed here.
        /// </summary>
        void clearPages()
        {
            if (hotKeyPanel != null)
                hotKeyPanel.Dispose();
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].SaveEvent -= new PluginSettings.SaveEventDelegate(page_SaveEvent);
                pages[i].EventToMain -= new PluginSettings.EventToMainDelegate(page_EventToMain);
                pages[i].Parent.Controls.Remove(pages[i]);
            }
            while (tabControl.TabPages.Count > 1)
                tabControl.TabPages[1].Dispose();
            pages.Clear();
            pageFiles.Clear();
        }

        /// <summary>
        /// The page is selected once the dialog shows: Mono's TabControl keeps showing the old page
        /// when the tab changes while the dialog is hidden.
        /// </summary>
        internal void showPluginSettings(string pluginFile)
        {
            for (int i = 0; i < pages.Count; i++)
                if (pageFiles[i].Equals(pluginFile))
                    shownPage = (TabPage)pages[i].Parent;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && shownPage != null)
                tabControl.SelectedTab = shownPage;
            shownPage = null;
        }

        internal void forwardEvent(string pluginFile, string eventType, object value)
        {
            for (int i = 0; i < pages.Count; i++)
                if (pageFiles[i].Equals(pluginFile))
                    pages[i].listenForEvent(eventType, value);
        }

        private void page_SaveEvent(object sender, object value)
        {
            for (int i = 0; i < pages.Count; i++)
                if (sender == pages[i] && SaveEvent != null)
                    SaveEvent(pageFiles[i], value);
        }

        private void page_EventToMain(object sender, string eventType, object value)
        {
            for (int i = 0; i < pages.Count; i++)
                if (sender == pages[i] && EventToMain != null)
                    EventToMain(pageFiles[i], eventType, value);
        }

        /// <summary>
        /// Saves the hot keys (handleKeys reads them on every key, so they act at once) and asks
        /// every plugin page to save, which raises its SaveEvent.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            hotKeyPanel.save();
            Properties.Settings.Default.Save();
            for (int i = 0; i < pages.Count; i++)
                pages[i].saveSettings();
            Close();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                clearPages();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl;
        private TabPage hotKeysPage;
        private HotKeyPanel hotKeyPanel;
        private Button saveButton;
        private Button closeButton;

        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.hotKeysPage = new TabPage();
            this.saveButton = new Button();
            this.closeButton = new Button();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Controls.Add(this.hotKeysPage);
            this.tabControl.Location = new Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(560, 409);
            this.tabControl.TabIndex = 0;
            // 
            // hotKeysPage
            // 
            this.hotKeysPage.AutoScroll = true;
            this.hotKeysPage.Name = "hotKeysPage";
            this.hotKeysPage.Text = "Hot keys";
            this.hotKeysPage.TabIndex = 0;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.saveButton.Location = new Point(416, 427);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(75, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "Save";
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Location = new Point(497, 427);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // Options
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 462);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.tabControl);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
