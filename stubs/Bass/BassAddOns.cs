// Stand-in for the audio engine, part two: effects on a channel (the parametric equalizer band the
// player sets), visualisation plug-ins made from a file or folder, and audio CDs. It processes and
// draws nothing: an effect keeps its parameters, a plug-in its path. The optical drives are the
// machine's CD/DVD drives that hold a disc, then the folders named in BASSCD_DRIVES (separated as
// in PATH), which stand for drives here where none exists. A disc's audio tracks are the .cda files
// at its root as Windows shows them: 44-byte RIFF "CDDA" files giving the track number and its
// length in sectors of 1/75 s; a track plays as 44.1 kHz 16-bit stereo.
using System;
using System.Collections.Generic;
using System.IO;
using Un4seen.Bass;

namespace Un4seen.Bass
{
    public enum BASSFXType
    {
        BASS_FX_DX8_PARAMEQ = 7
    }

    /// <summary>
    /// A peaking equalizer band: centre 80..16000 Hz, bandwidth 1..36 semitones, gain -15..15 dB.
    /// </summary>
    public sealed class BASS_DX8_PARAMEQ
    {
        public float fCenter = 100f;
        public float fBandwidth = 18f;
        public float fGain;

        public BASS_DX8_PARAMEQ()
        {
        }

        public BASS_DX8_PARAMEQ(float center, float bandwidth, float gain)
        {
            fCenter = center;
            fBandwidth = bandwidth;
            fGain = gain;
        }
    }

    public static partial class Bass
    {
        class Effect
        {
            internal int channel;
            internal BASS_DX8_PARAMEQ eq = new BASS_DX8_PARAMEQ();
        }

        static readonly Dictionary<int, Effect> effects = new Dictionary<int, Effect>();
        static int lastEffect;

        /// <summary>
        /// Adds an effect to the channel; its handle, or 0 when the channel is gone.
        /// </summary>
        public static int BASS_ChannelSetFX(int handle, BASSFXType type, int priority)
        {
            if (get(handle) == null || type != BASSFXType.BASS_FX_DX8_PARAMEQ)
                return 0;
            lock (effects)
            {
                // the effects of freed channels go with them
                List<int> gone = new List<int>();
                foreach (KeyValuePair<int, Effect> e in effects)
                    if (get(e.Value.channel) == null)
                        gone.Add(e.Key);
                foreach (int fx in gone)
                    effects.Remove(fx);
                effects[++lastEffect] = new Effect { channel = handle };
                return lastEffect;
            }
        }

        public static bool BASS_FXSetParameters(int handle, object par)
        {
            Effect e = effect(handle);
            BASS_DX8_PARAMEQ eq = par as BASS_DX8_PARAMEQ;
            if (e == null || eq == null || eq.fCenter < 80 || eq.fCenter > 16000 || eq.fBandwidth < 1 || eq.fBandwidth > 36 || eq.fGain < -15 || eq.fGain > 15)
                return false;
            e.eq = new BASS_DX8_PARAMEQ(eq.fCenter, eq.fBandwidth, eq.fGain);
            return true;
        }

        public static bool BASS_FXGetParameters(int handle, object par)
        {
            Effect e = effect(handle);
            BASS_DX8_PARAMEQ eq = par as BASS_DX8_PARAMEQ;
            if (e == null || eq == null)
                return false;
            eq.fCenter = e.eq.fCenter;
            eq.fBandwidth = e.eq.fBandwidth;
            eq.fGain = e.eq.fGain;
            return true;
        }

        static Effect effect(int fx)
        {
            Effect e;
            lock (effects)
                effects.TryGetValue(fx, out e);
            return e == null || get(e.channel) == null ? null : e;
        }

        // A CD track's channel: 44.1 kHz 16-bit stereo of the given length.
        internal static int addTrack(long ms)
        {
            if (!init)
                return 0;
            Channel c = new Channel();
            c.length = ms;
            return add(c);
        }
    }
}

namespace Un4seen.Bass.AddOn.Vis
{
    public static partial class BassVis
    {
        static readonly Dictionary<int, string> plugins = new Dictionary<int, string>();
        static int lastPlugin;

        /// <summary>
        /// Loads the plug-in at the path (its file or its folder); its handle, or 0 when there is
        /// none there.
        /// </summary>
        public static int BASS_SONIQUEVIS_CreateVis(string file, string config, int width, int height)
        {
            if (!File.Exists(file) && !Directory.Exists(file))
                return 0;
            lock (plugins)
            {
                plugins[++lastPlugin] = file;
                return lastPlugin;
            }
        }

        public static bool BASS_SONIQUEVIS_Free(int handle)
        {
            lock (plugins)
                return plugins.Remove(handle);
        }
    }
}

namespace Un4seen.Bass.AddOn.Cd
{
    public static class BassCd
    {
        /// <summary>
        /// The root folder of the drive, or null past the last drive.
        /// </summary>
        public static string BASS_CD_GetDriveRoot(int drive)
        {
            List<string> roots = new List<string>();
            try
            {
                foreach (DriveInfo d in DriveInfo.GetDrives())
                    if (d.DriveType == DriveType.CDRom && d.IsReady)
                        roots.Add(d.RootDirectory.FullName);
            }
            catch (Exception)
            {
            }
            string more = Environment.GetEnvironmentVariable("BASSCD_DRIVES");
            if (!string.IsNullOrEmpty(more))
                foreach (string root in more.Split(Path.PathSeparator))
                    if (root.Length > 0)
                        roots.Add(root);
            return drive >= 0 && drive < roots.Count ? roots[drive] : null;
        }

        /// <summary>
        /// The number of audio tracks on the drive's disc; -1 when there is no such drive.
        /// </summary>
        public static int BASS_CD_GetTracks(int drive)
        {
            List<string> files = tracks(drive);
            return files == null ? -1 : files.Count;
        }

        /// <summary>
        /// The .cda file of a track (0 based), or null.
        /// </summary>
        public static string BASS_CD_GetTrackFile(int drive, int track)
        {
            List<string> files = tracks(drive);
            return files != null && track >= 0 && track < files.Count ? files[track] : null;
        }

        /// <summary>
        /// A channel playing a track (0 based); 0 when there is no such track.
        /// </summary>
        public static int BASS_CD_StreamCreate(int drive, int track, BASSFlag flags)
        {
            string file = BASS_CD_GetTrackFile(drive, track);
            long sectors;
            if (file == null || read(file, out sectors) < 0)
                return 0;
            return Bass.addTrack(sectors * 1000 / 75);
        }

        // The drive's .cda files in track order; null when there is no such drive.
        static List<string> tracks(int drive)
        {
            string root = BASS_CD_GetDriveRoot(drive);
            if (root == null || !Directory.Exists(root))
                return null;
            SortedDictionary<int, string> byNumber = new SortedDictionary<int, string>();
            foreach (string file in Directory.GetFiles(root))
            {
                long sectors;
                int number;
                if (file.EndsWith(".cda", StringComparison.OrdinalIgnoreCase) && (number = read(file, out sectors)) >= 0)
                    byNumber[number] = file;
            }
            return new List<string>(byNumber.Values);
        }

        // The track number of a .cda file and its length in sectors; -1 when it is not one.
        static int read(string file, out long sectors)
        {
            sectors = 0;
            byte[] b;
            try
            {
                b = File.ReadAllBytes(file);
            }
            catch (Exception)
            {
                return -1;
            }
            if (b.Length < 44 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(b, 8, 8) != "CDDAfmt ")
                return -1;
            sectors = BitConverter.ToUInt32(b, 32);
            return BitConverter.ToUInt16(b, 22);
        }
    }
}
