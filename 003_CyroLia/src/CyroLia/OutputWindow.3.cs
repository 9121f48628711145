using System;
using System.Windows.Forms;

namespace CyroLia
{
    // Video size, aspect, crop, chapters, DVD navigation, audio CD, equalizer and visualizations.
    public partial class OutputWindow
    {
        internal void setVideoSize(double factor)
        {
        }

        internal void videoStrectedToFit()
        {
        }

        internal void updateVideoSize()
        {
        }

        internal void setAspectRatio(string ratio)
        {
        }

        internal int getChapters()
        {
            return 0;
        }

        internal int getAudioCDDrive(string drive)
        {
            return -1;
        }

        internal void DvdNavUp()
        {
        }

        internal void DvdNavDown()
        {
        }

        internal void DvdNavLeft()
        {
        }

        internal void DvdNavRight()
        {
        }

        internal void DvdNavActivate()
        {
        }

        internal void showEqualizer()
        {
        }

        internal void SelectVis(string name)
        {
        }

        internal void clearVis()
        {
        }
    }
}
