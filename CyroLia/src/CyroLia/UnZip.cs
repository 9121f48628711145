using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CyroLia
{
    /// <summary>
    /// Unpacks a .kan file (a zip archive) into the folder that holds it, the way PluginPanel
    /// unpacks plug-in archives.
    /// </summary>
    public class UnZip
    {
        /// <summary>
        /// Returns "" when the archive was unpacked, otherwise the error message.
        /// </summary>
        public string UnZipFile(string zipFilePath)
        {
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(zipFilePath)) + Path.DirectorySeparatorChar;
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        string target = Path.GetFullPath(Path.Combine(folder, theEntry.Name));
                        // Entries that would land outside the folder are left out.
                        if (!target.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (theEntry.IsDirectory)
                        {
                            Directory.CreateDirectory(target);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (FileStream streamWriter = File.Create(target))
                            s.CopyTo(streamWriter);
                    }
                }
                return "";
            }
            catch (Exception ee)
            {
                return ee.Message;
            }
        }
    }
}
