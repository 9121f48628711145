// Stand-in for the Unrar wrapper: the members RarControl calls, handing on to the SharpCompress
// package, which reads RAR archives (also volume sets) and unpacks them. Compiled into the
// program, in the namespace of the wrapper's pieces there (NewFileEventArgs, PasswordRequiredEventArgs).
using System;
using System.Collections.Generic;
using System.IO;
using SharpCompress.Archives.Rar;

namespace CyroLia
{
    public delegate void ExtractionProgressHandler(object sender, ExtractionProgressEventArgs e);

    public class ExtractionProgressEventArgs : EventArgs
    {
    }

    public class MissingVolumeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The header of the entry that Unrar.ReadHeader reached.
    /// </summary>
    public class RARFileInfo
    {
        // The entry's path inside the archive.
        public string FileName;
        // 0x30 for a stored entry, 0x33 (normal) for a compressed one. SharpCompress does not
        // show the method: an entry whose packed size is its size is taken as stored, and one
        // whose set lacks a volume as compressed, so that extracting it reports the gap.
        public int Method;
        // How much of the entry Extract has written, 0 to 100.
        public double PercentComplete;
    }

    public class Unrar
    {
        public enum OpenMode
        {
            Extract
        }

        public event ExtractionProgressHandler ExtractionProgress;
        public string DestinationPath { get; set; }
        public RARFileInfo CurrentFile { get { return currentFile; } }

        private RarArchive archive;
        private IEnumerator<RarArchiveEntry> entries;
        private RARFileInfo currentFile;

        /// <summary>
        /// Opens the archive (its first volume; the others are found beside it) and closes any
        /// archive opened before. Reading starts before the first entry.
        /// </summary>
        public void Open(string archivePathName, OpenMode openMode)
        {
            Close();
            archive = RarArchive.Open(archivePathName);
            entries = archive.Entries.GetEnumerator();
        }

        /// <summary>
        /// Moves to the next entry; false at the end. An entry not extracted is skipped.
        /// </summary>
        public bool ReadHeader()
        {
            if (entries == null || !entries.MoveNext())
                return false;
            RarArchiveEntry entry = entries.Current;
            currentFile = new RARFileInfo() { FileName = entry.Key, Method = entry.IsComplete && entry.CompressedSize == entry.Size ? 0x30 : 0x33 };
            return true;
        }

        /// <summary>
        /// Writes the current entry under DestinationPath, raising ExtractionProgress as it goes.
        /// </summary>
        public void Extract()
        {
            RarArchiveEntry entry = entries.Current;
            string path = Path.Combine(DestinationPath, currentFile.FileName);
            if (entry.IsDirectory)
            {
                Directory.CreateDirectory(path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Stream input = entry.OpenEntryStream())
            using (FileStream output = File.Create(path))
            {
                byte[] buffer = new byte[65536];
                long written = 0;
                int n;
                // Close called from a progress handler ends the extraction.
                while (archive != null && (n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, n);
                    written += n;
                    currentFile.PercentComplete = entry.Size > 0 ? 100.0 * written / entry.Size : 100;
                    if (ExtractionProgress != null)
                        ExtractionProgress(this, new ExtractionProgressEventArgs());
                }
            }
        }

        public void Close()
        {
            if (archive != null)
                archive.Dispose();
            archive = null;
            entries = null;
        }
    }
}
