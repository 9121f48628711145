// Stand-in for the video engine, tracks: the audio and text (subtitle) tracks of the open media as
// libmediainfo reports them through the MediaInfo stand-in, and the track chosen of each kind.
// Nothing is decoded, so a choice is only kept.
using System.Collections.Generic;

namespace Declarations.Players
{
    public partial interface IVideoPlayer
    {
        /// <summary>A name per audio track of the media, in the file's order.</summary>
        IList<string> AudioTracks { get; }
        /// <summary>Index in AudioTracks of the track heard, 0 when the media opens.</summary>
        int AudioTrack { get; set; }
        /// <summary>A name per text track of the media, in the file's order.</summary>
        IList<string> SubTitles { get; }
        /// <summary>Index in SubTitles of the track shown, -1 (none) when the media opens.</summary>
        int SubTitle { get; set; }
    }
}

namespace Implementation
{
    partial class BasicMedia
    {
        internal int audioTrack;
        internal int subTitle = -1;
        List<string> audio, text;

        /// <summary>
        /// The names of the media's tracks of that kind, read once.
        /// </summary>
        internal List<string> tracks(StreamKind kind)
        {
            if (audio == null)
            {
                audio = new List<string>();
                text = new List<string>();
                MediaInfo mi = new MediaInfo();
                if (mi.Open(Input) != 0)
                {
                    for (int i = 0; i < mi.Count_Get(StreamKind.Audio); i++)
                        audio.Add(trackName(mi, StreamKind.Audio, i));
                    for (int i = 0; i < mi.Count_Get(StreamKind.Text); i++)
                        text.Add(trackName(mi, StreamKind.Text, i));
                    mi.Close();
                }
            }
            return kind == StreamKind.Audio ? audio : text;
        }

        // "2: English - Commentary (AC-3)": the number, then language, title and format as known.
        static string trackName(MediaInfo mi, StreamKind kind, int i)
        {
            string name = (i + 1) + ":";
            string language = mi.Get(kind, i, "Language/String");
            string title = mi.Get(kind, i, "Title");
            string format = mi.Get(kind, i, "Format");
            if (language.Length > 0)
                name += " " + language;
            if (title.Length > 0)
                name += (language.Length > 0 ? " - " : " ") + title;
            if (format.Length > 0)
                name += " (" + format + ")";
            return name;
        }
    }

    partial class VideoPlayer
    {
        public IList<string> AudioTracks
        {
            get { return media == null ? new List<string>() : new List<string>(media.tracks(StreamKind.Audio)); }
        }

        public int AudioTrack
        {
            get { return media == null ? -1 : media.audioTrack; }
            set
            {
                if (media != null && value >= 0 && value < media.tracks(StreamKind.Audio).Count)
                    media.audioTrack = value;
            }
        }

        public IList<string> SubTitles
        {
            get { return media == null ? new List<string>() : new List<string>(media.tracks(StreamKind.Text)); }
        }

        public int SubTitle
        {
            get { return media == null ? -1 : media.subTitle; }
            set
            {
                if (media != null && value >= -1 && value < media.tracks(StreamKind.Text).Count)
                    media.subTitle = value;
            }
        }
    }
}
