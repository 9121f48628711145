/*
 * Drives PluginPanel the way a user would, through mouse clicks on the buttons of its first row,
 * against a local web server whose data folder offers plugin zips built by the test. Each zip
 * holds a saved dynamic assembly, TestPlug.kantaris, with a chosen version, plus a one-byte
 * TestDep.dll. installed.xml in the user's plugin folder is read back to see what is recorded. The
 * first test installs, uninstalls, reinstalls and updates, waiting for PluginsUpdateEvent after
 * each step. The second checks that the main form shows its first tab again once that event is
 * raised.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace CyroLia.Tests {
    public class PluginManagerTests {
        // The manager as the user drives it: clicks on the first (selected) row's buttons.
        class Manager : PluginPanel {
            public void Press(int fromRight) {
                // The x position is measured from the panel's right edge, so a button is found
                // whatever the panel's width. Down and then up make one click.
                var e = new MouseEventArgs(MouseButtons.Left, 1, Width - fromRight, 202, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }
        }

        [Fact]
        public void InstallUninstallAndUpdateAPluginFromTheServer() {
            // A random folder under the temp path keeps runs apart. It is deleted in the finally
            // block.
            string root = Path.Combine(Path.GetTempPath(), "plugins-" + Path.GetRandomFileName());
            string offered = Path.Combine(root, "data", "plugins");
            // The trailing separator is needed because file paths are built here as folder + name.
            string folder = Path.Combine(root, "user", "plugins") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(offered);
            Directory.CreateDirectory(folder);
            byte[] v10 = Zip(root, offered, "1.0.9"), v11;
            var server = new WebStandIn.WebServer(Path.Combine(root, "data"));
            IWebProxy old = WebRequest.DefaultWebProxy;
            // Start(0) returns the port the server listens on, which becomes the proxy port.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Start(0));
            // Stops WinForms from installing its own synchronization context when controls are
            // created. The panel's worker events then do not wait on a message loop that this
            // thread never pumps.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var updated = new AutoResetEvent(false);
            try {
                Manager m = Open(folder, updated);
                m.Press(100); // Install
                Assert.True(updated.WaitOne(20000));
                Assert.Equal(v10, File.ReadAllBytes(folder + "TestPlug.kantaris"));
                Assert.True(File.Exists(folder + "TestDep.dll"));
                Assert.Equal(new[] { "TestPlug", "1.0.9", "TestPlug.kantaris" }, Record(folder));

                m.Press(100); // Uninstall
                // A timeout of 0 expects uninstall to signal during Press itself, with no wait.
                Assert.True(updated.WaitOne(0));
                Assert.False(File.Exists(folder + "TestPlug.kantaris"));
                Assert.Null(Record(folder));

                m.Press(100); // Install again, then the server gets a newer version
                Assert.True(updated.WaitOne(20000));
                // The newer zip is written beside the older one in the offered folder.
                v11 = Zip(root, offered, "1.0.10");
                // A fresh panel lists the server's offer again and sees the newer version.
                m = Open(folder, updated);
                // Compared as text, "1.0.10" sorts before "1.0.9", so the update state depends on
                // the version parts being compared as numbers.
                m.Press(185); // Update: the button is there only in the "update" state; 1.0.10 is newer than 1.0.9
                Assert.True(updated.WaitOne(20000));
                Assert.Equal(v11, File.ReadAllBytes(folder + "TestPlug.kantaris"));
                Assert.Equal(new[] { "TestPlug", "1.0.10", "TestPlug.kantaris" }, Record(folder));
            } finally {
                WindowsFormsSynchronizationContext.AutoInstall = true;
                WebRequest.DefaultWebProxy = old;
                server.Stop();
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void AfterAnInstallTheShownPageIsTheTabTheStripSelects() {
            MainFormFixture.Run(f => {
                var tabs = f.Get<TabsControl>("tabsControl");
                var manager = f.Get<PluginPanel>("pluginsDownLoad");
                // Converts tab2Rect into the control's own coordinates by subtracting backRect's
                // offset, then clicks 5 px inside.
                f.Click(tabs, new Point(tabs.tab2Rect.X - tabs.backRect.X + 5, tabs.tab2Rect.Y - tabs.backRect.Y + 5));
                Assert.True(manager.Visible);
                var search = (System.ComponentModel.BackgroundWorker)typeof(PluginPanel).GetField("backgroundWorkerSearch", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
                // Pumps up to 200 times while the panel's search worker is busy.
                for (int i = 0; i < 200 && search.IsBusy; i++)
                    f.Pump();
                // As an install, uninstall or update ends.
                typeof(PluginPanel).GetMethod("raisePluginsUpdateEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);
                f.Pump();
                Assert.Equal(TabsControl.ButtonState.PRESSED, tabs.tabStates[0]);
                Assert.True(f.Get<OutputWindow>("outputWindow").Visible);
                Assert.False(manager.Visible);
            });
        }

        static Manager Open(string folder, AutoResetEvent updated) {
            var m = new Manager { filePathStr = folder };
            m.PluginsUpdateEvent += s => updated.Set();
            m.PluginPanel_Init();
            FieldInfo listed = typeof(PluginPanel).GetField("proStartFinish", BindingFlags.NonPublic | BindingFlags.Instance);
            // Polls proStartFinish for up to 200 × 100 ms = 20 s before handing the panel back.
            for (int i = 0; i < 200 && !(bool)listed.GetValue(m); i++)
                Thread.Sleep(100);
            return m;
        }

        /// <summary>The one plugin record in installed.xml, or null when there is none.</summary>
        static string[] Record(string folder) {
            var doc = new XmlDocument();
            doc.Load(folder + "installed.xml");
            XmlNodeList l = doc.GetElementsByTagName("plugin");
            // More than one plugin record fails the test.
            Assert.True(l.Count <= 1);
            return l.Count == 0 ? null : new[] { l[0]["name"].InnerText, l[0]["version"].InnerText, l[0]["norvavioFileName"].InnerText };
        }

        /// <summary>Writes TestPlug-version.zip (an assembly TestPlug.kantaris and a TestDep.dll) to the server's folder.</summary>
        static byte[] Zip(string root, string offered, string version) {
            string dir = Directory.CreateDirectory(Path.Combine(root, version)).FullName;
            var an = new AssemblyName("TestPlug") { Version = new Version(version) };
            // Saving into a folder for each version keeps the two builds' files apart. The version
            // string is parsed by Version, so "1.0.10" has a third part of 10.
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Save, dir);
            ab.DefineDynamicModule("TestPlug", "TestPlug.kantaris");
            ab.Save("TestPlug.kantaris");
            // The returned bytes are later compared with the installed file, which shows that the
            // install copied the zip's entry unchanged.
            byte[] asm = File.ReadAllBytes(Path.Combine(dir, "TestPlug.kantaris"));
            using (var za = new ZipArchive(File.Create(Path.Combine(offered, "TestPlug-" + version + ".zip")), ZipArchiveMode.Create)) {
                using (Stream s = za.CreateEntry("TestPlug.kantaris").Open())
                    s.Write(asm, 0, asm.Length);
                using (Stream s = za.CreateEntry("TestDep.dll").Open())
                    s.WriteByte(1);
            }
            return asm;
        }
    }
}
