/*
 * Compiles a small plug-in from source into the plugins folder under UserAppDataPath before the
 * form is made, so the form has it among pluginControls once it is up. The plug-in's request for
 * its settings opens the Options dialog modally; saveInDialog acts on it from a timer tick and
 * presses Save, which both stores the hot keys and runs the plug-in page's save. The test then
 * checks that a changed hot key works at once, that the page's save reaches the plug-in, and that
 * a dialog closed after a modeless opening is disposed and a new one made.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;
using PluginControl;
using Xunit;

namespace CyroLia.Tests {
    public class OptionsTests {
        // A plug-in with a settings page whose save reaches the plug-in through the program.
        const string pluginSource = @"
            public class SavePlugin : PluginControl.PluginMain {
                public System.Collections.Generic.List<object> saved = new System.Collections.Generic.List<object>();
                Page page = new Page();
                public override PluginControl.PluginSettings getSettings() { return page; }
                public override void settingsSaved(object value) { saved.Add(value); }
                public void openSettings() { raiseSettingsEvent(); }
                public void toSettings() { raiseEventToSettings(""ping"", 1); }
            }
            public class Page : PluginControl.PluginSettings {
                public override void saveSettings() { raiseSaveEvent(""save"", ""saved""); }
            }";

        static void install(string file) {
            // The second argument names the output assembly; the PluginControl assembly is
            // referenced by its location so the source can derive from PluginMain and
            // PluginSettings.
            var options = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", typeof(PluginMain).Assembly.Location }, file);
            CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(options, pluginSource);
            Assert.False(r.Errors.HasErrors);
        }

        // Runs the plug-in's request for its settings; while the dialog is up, act and press Save.
        static Options saveInDialog(PluginMain plugin, Action<Options> act) {
            Options shown = null;
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            // The tick runs inside the modal loop of the dialog that openSettings shows; the first
            // visible Options is taken as that dialog.
            timer.Tick += (s, e) => {
                shown = Application.OpenForms.OfType<Options>().FirstOrDefault(o => o.Visible);
                if (shown == null) return;
                timer.Stop();
                // A failure in act is kept and Save still pressed, so the dialog closes, the
                // blocked Invoke returns and the error is thrown after it.
                try { act(shown); } catch (Exception x) { error = x; }
                ((Button)shown.Controls["saveButton"]).PerformClick();
            };
            timer.Start();
            plugin.GetType().GetMethod("openSettings").Invoke(plugin, null);
            if (error != null) throw error;
            return shown;
        }

        [Fact]
        public void SavedHotKeyActsAtOnceAndPluginPageSaveReachesPluginAlsoInARemadeDialog() {
            string dir = Path.Combine(Application.UserAppDataPath, "plugins");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "savecheck.kantaris");
            install(file);
            try {
                MainFormFixture.Run(f => {
                    // Exactly one loaded plug-in has this type name, which also shows the compiled
                    // file was picked up.
                    PluginMain plugin = f.Get<List<PluginMain>>("pluginControls").Single(p => p.GetType().Name == "SavePlugin");
                    var saved = (List<object>)plugin.GetType().GetField("saved").GetValue(plugin);
                    var split = f.Get<CustomSplitContainer>("splitContainer");
                    MethodInfo processCmdKey = typeof(Kantaris).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
                    Func<Keys, bool> pressToggles = k => {
                        bool before = split.Panel2Collapsed;
                        // Msg 256 is WM_KEYDOWN; the key goes through the form's own command-key
                        // handling, and a change of Panel2Collapsed shows the playlist key acted.
                        processCmdKey.Invoke(f.Form, new object[] { new Message { Msg = 256 }, k });
                        return split.Panel2Collapsed != before;
                    };
                    Keys oldKey = (Keys)Properties.Settings.Default.KeyPlaylist, newKey = Keys.Control | Keys.K;
                    try {
                        Assert.True(pressToggles(oldKey));

                        // The hot-key control is searched for in nested controls; the new key is
                        // set before Save is pressed.
                        saveInDialog(plugin, opt => ((HotKeySet)opt.Controls.Find("hotKeySet9", true).Single()).setKeys((int)newKey));
                        Assert.True(pressToggles(newKey));
                        // Once saved, the old key no longer toggles the playlist.
                        Assert.False(pressToggles(oldKey));
                        // The page's save passes "saved" on to the plug-in's settingsSaved.
                        Assert.Equal(new object[] { "saved" }, saved);

                        // The plug-in's event shows the dialog without blocking; closing disposes it.
                        plugin.GetType().GetMethod("toSettings").Invoke(plugin, null);
                        Options first = f.Get<Options>("opt");
                        first.Close();
                        f.Pump();
                        // Closing a dialog opened without a modal loop disposes it once its
                        // messages have been handled.
                        Assert.True(first.IsDisposed);
                        // The next request makes a new dialog, and its page's save still reaches
                        // the plug-in.
                        Assert.NotSame(first, saveInDialog(plugin, opt => { }));
                        Assert.Equal(new object[] { "saved", "saved" }, saved);
                    } finally {
                        // The changed hot key is reset so later tests start from the default keys.
                        Properties.Settings.Default.Reset();
                    }
                });
            } finally {
                File.Delete(file);
            }
        }
    }
}
