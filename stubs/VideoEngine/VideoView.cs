// Stand-in for the video engine, part two: what the player keeps about the picture (aspect ratio,
// crop, the adjust filter, the picture's size as the media read it through libmediainfo), chapters
// and DVD menu navigation. Nothing is drawn: the values are kept for whoever asks. A DVD is a
// folder holding a Video_TS folder; its first title is the VTS_01_1.VOB, VTS_01_2.VOB, ... files
// there, each one a chapter, their lengths read through libmediainfo. The DVD menu has one button
// per chapter: up and left move to the one before, down and right to the next, activate plays its
// chapter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Declarations.Media;
using Declarations.Players;

namespace Declarations.Players
{
    public enum NavigationMode
    {
        Up,
        Down,
        Left,
        Right,
        Activate
    }

    /// <summary>
    /// Brightness and contrast 0..2, saturation 0..3 (1 leaves the picture as it is), hue in
    /// degrees -180..180 (0 leaves it). The values act only while Enabled.
    /// </summary>
    public interface IAdjustFilter
    {
        bool Enabled { get; set; }
        float Brightness { get; set; }
        float Contrast { get; set; }
        float Saturation { get; set; }
        float Hue { get; set; }
    }

    public partial interface IVideoPlayer
    {
        /// <summary>"w:h", or "" for the media's own.</summary>
        string AspectRatio { get; set; }
        /// <summary>"w:h", or "" for no crop.</summary>
        string CropGeometry { get; set; }
        IAdjustFilter Adjust { get; }
        /// <summary>Pixels of the media's picture, 0 when it has none.</summary>
        int VideoWidth { get; }
        int VideoHeight { get; }
        int ChapterCount { get; }
        /// <summary>The chapter that plays, 0 based; setting it moves there.</summary>
        int Chapter { get; set; }
        void Navigate(NavigationMode mode);
    }
}

namespace Implementation
{
    class AdjustFilter : IAdjustFilter
    {
        float brightness = 1, contrast = 1, saturation = 1, hue;

        public bool Enabled { get; set; }

        public float Brightness
        {
            get { return brightness; }
            set { brightness = Math.Max(0, Math.Min(2, value)); }
        }

        public float Contrast
        {
            get { return contrast; }
            set { contrast = Math.Max(0, Math.Min(2, value)); }
        }

        public float Saturation
        {
            get { return saturation; }
            set { saturation = Math.Max(0, Math.Min(3, value)); }
        }

        public float Hue
        {
            get { return hue; }
            set { hue = Math.Max(-180, Math.Min(180, value)); }
        }
    }

    /// <summary>
    /// A DVD folder: its first title's parts in order, one chapter each.
    /// </summary>
    class DvdMedia : BasicMedia
    {
        internal readonly List<string> parts = new List<string>();
        internal readonly List<long> starts = new List<long>();

        internal DvdMedia(string input) : base(input)
        {
            string root = input.Substring("dvd://".Length);
            string videoTs = null;
            if (Directory.Exists(root))
                foreach (string dir in Directory.GetDirectories(root))
                    if (Path.GetFileName(dir).Equals("Video_TS", StringComparison.OrdinalIgnoreCase))
                        videoTs = dir;
            if (videoTs == null)
                return;
            foreach (string file in Directory.GetFiles(videoTs))
                if (Regex.IsMatch(Path.GetFileName(file), @"^VTS_01_[1-9]\.VOB$", RegexOptions.IgnoreCase))
                    parts.Add(file);
            parts.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string part in parts)
            {
                starts.Add(length);
                MediaInfo mi = new MediaInfo();
                if (mi.Open(part) == 0)
                    continue;
                double ms;
                if (double.TryParse(mi.Get(StreamKind.General, 0, "Duration"), NumberStyles.Float, CultureInfo.InvariantCulture, out ms))
                    length += (long)ms;
                // the picture's size is the first part's
                if (width == 0)
                {
                    int.TryParse(mi.Get(StreamKind.Video, 0, "Width"), out width);
                    int.TryParse(mi.Get(StreamKind.Video, 0, "Height"), out height);
                }
                mi.Close();
            }
            playable = parts.Count > 0;
        }
    }

    partial class VideoPlayer
    {
        readonly AdjustFilter adjust = new AdjustFilter();
        string aspectRatio = "", cropGeometry = "";
        int menuButton;

        public string AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = ratio(value); }
        }

        public string CropGeometry
        {
            get { return cropGeometry; }
            set { cropGeometry = ratio(value); }
        }

        // "w:h" with whole numbers above 0, else "" (the media's own)
        static string ratio(string value)
        {
            Match m = Regex.Match(value ?? "", @"^(\d+):(\d+)$");
            if (!m.Success || int.Parse(m.Groups[1].Value) == 0 || int.Parse(m.Groups[2].Value) == 0)
                return "";
            return value;
        }

        public IAdjustFilter Adjust
        {
            get { return adjust; }
        }

        public int VideoWidth
        {
            get { return media == null ? 0 : media.width; }
        }

        public int VideoHeight
        {
            get { return media == null ? 0 : media.height; }
        }

        public int ChapterCount
        {
            get
            {
                DvdMedia dvd = media as DvdMedia;
                return dvd == null ? 0 : dvd.starts.Count;
            }
        }

        public int Chapter
        {
            get
            {
                DvdMedia dvd = media as DvdMedia;
                if (dvd == null)
                    return -1;
                long time = Time;
                int chapter = 0;
                for (int i = 0; i < dvd.starts.Count; i++)
                    if (dvd.starts[i] <= time)
                        chapter = i;
                return chapter;
            }
            set
            {
                DvdMedia dvd = media as DvdMedia;
                if (dvd != null && value >= 0 && value < dvd.starts.Count)
                    Time = dvd.starts[value];
            }
        }

        public void Navigate(NavigationMode mode)
        {
            int count = ChapterCount;
            if (count == 0)
                return;
            // the highlighted button, within the menu of the DVD that plays now
            int button = Math.Min(menuButton, count - 1);
            if (mode == NavigationMode.Up || mode == NavigationMode.Left)
                menuButton = Math.Max(0, button - 1);
            else if (mode == NavigationMode.Down || mode == NavigationMode.Right)
                menuButton = Math.Min(count - 1, button + 1);
            else
                Chapter = button;
        }
    }
}
