/*
 * Shows one HotKeySet row per player action in a preferences control and keeps each row tied to
 * one stored key setting. The constructor builds the rows, gives each an English label and loads
 * its keys from Properties.Settings.Default. setLanguage can later replace the labels with
 * translated text, and save() copies each row's current keys back into the same settings
 * properties. The three methods share one fixed pairing of rows to settings, so a row added or
 * moved must be changed in all three.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using PlayUtilities;

namespace CyroLia
{
    /// <summary>
    /// The preference panel where the key settings are modified.
    /// </summary>
    public partial class HotKeyPanel : UserControl
    {
        public HotKeyPanel()
        {
            // InitializeComponent must run before anything else, because the hotKeySet fields stay
            // null until it creates them, and any setLabel or setKeys call before it would throw a
            // NullReferenceException.
            InitializeComponent();

            // Rows are not paired with settings in number order: rows 5 and 6 are fast forward and
            // rewind, 21 is quit, and 22 to 26 are disc navigation. Keep these pairs in step with
            // save() and setLanguage().
            hotKeySet1.setLabel("Play / Pause");
            // setKeys receives whatever value is stored for this action. The labels set here are
            // English defaults that stay in place until setLanguage overwrites them.
            hotKeySet1.setKeys(CyroLia.Properties.Settings.Default.KeyPlayPause);
            hotKeySet2.setLabel("Stop");
            hotKeySet2.setKeys(CyroLia.Properties.Settings.Default.KeyStop);
            hotKeySet3.setLabel("Next");
            hotKeySet3.setKeys(CyroLia.Properties.Settings.Default.KeyNext);
            hotKeySet4.setLabel("Previous");
            hotKeySet4.setKeys(CyroLia.Properties.Settings.Default.KeyPrevious);
            // The order of these calls does not affect where rows appear on screen. Position comes
            // only from each row's designer Location: rows are 67 pixels apart (61 high plus a 6
            // pixel gap), so row 7 at y 405 sits directly below row 6 at y 338.
            hotKeySet7.setLabel("Fullscreen");
            hotKeySet7.setKeys(CyroLia.Properties.Settings.Default.KeyFullscreen);
            hotKeySet8.setLabel("Info");
            hotKeySet8.setKeys(CyroLia.Properties.Settings.Default.KeyInfo);
            hotKeySet9.setLabel("Playlist");
            hotKeySet9.setKeys(CyroLia.Properties.Settings.Default.KeyPlaylist);
            hotKeySet10.setLabel("Volume up");
            hotKeySet10.setKeys(CyroLia.Properties.Settings.Default.KeyVolumeUp);
            hotKeySet11.setLabel("Volume down");
            hotKeySet11.setKeys(CyroLia.Properties.Settings.Default.KeyVolumeDown);
            hotKeySet12.setLabel("Cycle audio language");
            hotKeySet12.setKeys(CyroLia.Properties.Settings.Default.KeyCycleAudio);
            hotKeySet13.setLabel("Cycle subtitles");
            hotKeySet13.setKeys(CyroLia.Properties.Settings.Default.KeyCycleSubtitles);
            hotKeySet14.setLabel("Cycle aspect ratios");
            hotKeySet14.setKeys(CyroLia.Properties.Settings.Default.KeyCycleAspect);
            hotKeySet15.setLabel("Cycle crop modes");
            hotKeySet15.setKeys(CyroLia.Properties.Settings.Default.KeyCycleCrop);
            hotKeySet16.setLabel("Play file");
            hotKeySet16.setKeys(CyroLia.Properties.Settings.Default.KeyPlayFile);
            hotKeySet17.setLabel("Play folder");
            hotKeySet17.setKeys(CyroLia.Properties.Settings.Default.KeyPlayFolder);
            hotKeySet18.setLabel("Play DVD");
            hotKeySet18.setKeys(CyroLia.Properties.Settings.Default.KeyPlayDVD);
            hotKeySet19.setLabel("Play audio CD");
            hotKeySet19.setKeys(CyroLia.Properties.Settings.Default.KeyPlayCD);
            hotKeySet20.setLabel("Play web stream");
            hotKeySet20.setKeys(CyroLia.Properties.Settings.Default.KeyPlayWeb);
            hotKeySet22.setLabel("DVD navigation: Up");
            hotKeySet22.setKeys(CyroLia.Properties.Settings.Default.KeyDVDup);
            hotKeySet23.setLabel("DVD navigation: Down");
            hotKeySet23.setKeys(CyroLia.Properties.Settings.Default.KeyDVDdown);
            hotKeySet24.setLabel("DVD navigation: Left");
            hotKeySet24.setKeys(CyroLia.Properties.Settings.Default.KeyDVDleft);
            hotKeySet25.setLabel("DVD navigation: Right");
            hotKeySet25.setKeys(CyroLia.Properties.Settings.Default.KeyDVDright);
            hotKeySet26.setLabel("DVD navigation: Activate");
            hotKeySet26.setKeys(CyroLia.Properties.Settings.Default.KeyDVDactivate);
            // Rows 5 and 6 are filled last, but their designer positions place them at y 271 and
            // 338, directly below Previous at y 204 and above Fullscreen.
            hotKeySet5.setLabel("Fastforward");
            hotKeySet5.setKeys(CyroLia.Properties.Settings.Default.KeyFastForward);
            hotKeySet6.setLabel("Rewind");
            hotKeySet6.setKeys(CyroLia.Properties.Settings.Default.KeyRewind);
            // Row 21 appears at y 1343, between Play web stream at y 1276 and the first disc
            // navigation row at y 1410.
            hotKeySet21.setLabel("Quit");
            hotKeySet21.setKeys(CyroLia.Properties.Settings.Default.KeyQuit);

        }

        /// <summary>
        /// Applies translated labels from a list of text lines. For each line, the first bracketed
        /// action name it contains picks the row, and everything after the first '=' becomes that
        /// row's label. For example, "[Stop]=Halt" relabels row 2 as "Halt". If a line has no '=',
        /// IndexOf returns -1, so Substring(0) uses the whole line as the label. Lines that match
        /// no name are skipped, and a later line for the same name overwrites an earlier one.
        /// </summary>
        internal void setLanguage(string[] lines)
        {
            // An empty array leaves every label at its current text. Keys are never touched here,
            // only labels.
            for (int i = 0; i < lines.Length; i++)
            {
                // The match is an ordinal, case-sensitive Contains that includes the brackets, so
                // "[play file]" matches nothing. Because this is an else-if chain, a line that
                // holds two names sets only the row for the name tested first.
                if (lines[i].Contains("[Play / Pause]")) { hotKeySet1.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Stop]")) { hotKeySet2.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Next]")) { hotKeySet3.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Previous]")) { hotKeySet4.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Fullscreen]")) { hotKeySet7.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Info]")) { hotKeySet8.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Playlist]")) { hotKeySet9.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Volume up]")) { hotKeySet10.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Volume down]")) { hotKeySet11.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Cycle audio language]")) { hotKeySet12.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Cycle subtitles]")) { hotKeySet13.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Cycle aspect ratios]")) { hotKeySet14.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Cycle crop modes]")) { hotKeySet15.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Play file]")) { hotKeySet16.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Play folder]")) { hotKeySet17.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Play DVD]")) { hotKeySet18.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Play audio CD]")) { hotKeySet19.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Play web stream]")) { hotKeySet20.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[DVD navigation: Up]")) { hotKeySet22.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[DVD navigation: Down]")) { hotKeySet23.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[DVD navigation: Left]")) { hotKeySet24.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[DVD navigation: Right]")) { hotKeySet25.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[DVD navigation: Activate]")) { hotKeySet26.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Fastforward]")) { hotKeySet5.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Rewind]")) { hotKeySet6.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
                else if (lines[i].Contains("[Quit]")) { hotKeySet21.setLabel(lines[i].Substring(lines[i].IndexOf("=") + 1)); }
            }
        }
    }
}
