using System;
using System.Collections;
using System.Windows.Forms;

namespace CyroLia
{
    // Subtitles over the output: from a file, embedded tracks, sync and the online search.
    public partial class OutputWindow
    {
        internal void setSubtitle(string path)
        {
        }

        internal void showSubtitle()
        {
        }

        internal void hideSubtitle()
        {
        }

        internal void showSubs()
        {
        }

        internal void removeSubsTopMost()
        {
        }

        internal void removeSub()
        {
        }

        internal void showSyncSubs()
        {
        }

        internal void syncSubtitles()
        {
        }

        internal void openSubShow()
        {
        }

        internal ArrayList getSubinVideo()
        {
            return new ArrayList();
        }

        internal ArrayList getAudioStreamsinVideo()
        {
            return new ArrayList();
        }

        internal void setSubTrack(int index)
        {
        }

        internal void setAudioStream(int index)
        {
        }
    }
}
