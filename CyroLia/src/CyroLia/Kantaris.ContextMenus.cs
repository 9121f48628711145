/*
 * Builds all the right-click and drop-down menus of the player form in one pass. It creates the
 * strips and items, nests them, sets their labels and wires Click and VisibleChanged handlers that
 * are defined elsewhere in the class. A WinForms ToolStripItem can belong to only one owning
 * collection at a time. So each command that appears in several menus exists as separate objects,
 * unprefixed or prefixed "video", "audio" or "menu", and every copy is wired to the same Click
 * handler. Only the general strip is attached to a control here; the others are kept in fields for
 * other code to show.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace CyroLia
{
    public partial class Kantaris : Form
    {
        /// <summary>
        /// Run this once per form instance. Each call assigns new strips and items to the same
        /// fields. It also subscribes handlers again on chaptersContextMenuStrip, which is not
        /// recreated here, so after a second call its handlers would fire twice for each visibility
        /// change. The method also uses components, outputWindow, chaptersContextMenuStrip,
        /// visualizationToolStripMenuItem and equalizerToolStripMenuItem without creating them. All
        /// of these must be assigned before it runs.
        /// </summary>
        private void setupContextMenu()
        {
            // These three strips are constructed with the form's components container, so they are
            // disposed together with it. The seven strips created just below are built without a
            // container, so their disposal is not tied to components.
            contextMenuStrip = new ContextMenuStrip(components);
            videoContextMenuStrip = new ContextMenuStrip(components);
            audioContextMenuStrip = new ContextMenuStrip(components);
            playContextMenuStrip = new ContextMenuStrip();
            controlsContextMenuStrip = new ContextMenuStrip();
            menuvContextMenuStrip = new ContextMenuStrip();
            menuAContextMenuStrip = new ContextMenuStrip();
            subtitlesContextMenuStrip = new ContextMenuStrip();
            visualizationContextMenuStrip = new ContextMenuStrip();
            helpContextMenuStrip = new ContextMenuStrip();
            // chaptersContextMenuStrip is subscribed to but not created in this method, so it must
            // already hold an instance or this line throws NullReferenceException. Its own handler
            // is added before the shared one, so it runs first when the strip opens or closes.
            chaptersContextMenuStrip.VisibleChanged +=
                new EventHandler(chaptersContextMenuStrip_VisibleChanged);
            // No items are added to the visualization strip in this method. As with the chapters
            // strip, its specific handler is subscribed ahead of the shared
            // videoContextMenuStrip_VisibleChanged and therefore runs first.
            visualizationContextMenuStrip.VisibleChanged +=
                new EventHandler(visualizationContextMenuStrip_VisibleChanged);
            // Every strip in this block, not just the video one, uses
            // videoContextMenuStrip_VisibleChanged. The strip whose visibility changed arrives as
            // sender, so any per-strip behaviour in that handler has to be chosen from the sender
            // argument.
            videoContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            contextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            audioContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            playContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            controlsContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            menuAContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            menuvContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            subtitlesContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            // After this line the visualization strip has two VisibleChanged handlers, and after
            // the next one so does the chapters strip. EventHandler delegates run in subscription
            // order, so for these two strips the specific handler always runs before this shared
            // one.
            visualizationContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            helpContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);
            chaptersContextMenuStrip.VisibleChanged +=
                new EventHandler(videoContextMenuStrip_VisibleChanged);

            // These unprefixed items make up the general menu shown over the output window. The
            // "video", "audio" and "menu" groups that follow repeat the same commands as distinct
            // objects. Adding one item to a second strip or drop-down would remove it from the
            // first.
            playbackToolStripMenuItem = new ToolStripMenuItem();
            loadFileToolStripMenuItem = new ToolStripMenuItem();
            folderToolStripMenuItem = new ToolStripMenuItem();
            dVDToolStripMenuItem = new ToolStripMenuItem();
            audioCDToolStripMenuItem = new ToolStripMenuItem();
            internetStreamToolStripMenuItem = new ToolStripMenuItem();
            SettingsStripMenuItem = new ToolStripMenuItem();
            fullscreenToolStripMenuItem = new ToolStripMenuItem();

            // The "video" copies end up under the Play entry and the top level of
            // videoContextMenuStrip. They call the same handlers as the general copies.
            videoplaybackToolStripMenuItem = new ToolStripMenuItem();
            videoloadFileToolStripMenuItem = new ToolStripMenuItem();
            videofolderToolStripMenuItem = new ToolStripMenuItem();
            videodVDToolStripMenuItem = new ToolStripMenuItem();
            videoaudioCDToolStripMenuItem = new ToolStripMenuItem();
            videointernetStreamToolStripMenuItem = new ToolStripMenuItem();
            videoSettingsStripMenuItem = new ToolStripMenuItem();
            videofullscreenToolStripMenuItem = new ToolStripMenuItem();

            // The "audio" copies fill the Play entry and the top level of audioContextMenuStrip,
            // again sharing the general copies' handlers.
            audioplaybackToolStripMenuItem = new ToolStripMenuItem();
            audioloadFileToolStripMenuItem = new ToolStripMenuItem();
            audiofolderToolStripMenuItem = new ToolStripMenuItem();
            audiodVDToolStripMenuItem = new ToolStripMenuItem();
            audioaudioCDToolStripMenuItem = new ToolStripMenuItem();
            audiointernetStreamToolStripMenuItem = new ToolStripMenuItem();
            audioSettingsStripMenuItem = new ToolStripMenuItem();
            audiofullscreenToolStripMenuItem = new ToolStripMenuItem();

            // These unprefixed audio, subtitle and video property items become sub-menus of
            // videoContextMenuStrip. Their "menu"-prefixed twins created further down fill the
            // standalone menuAContextMenuStrip, subtitlesContextMenuStrip and
            // menuvContextMenuStrip instead.
            audioPropertiesToolStripMenuItem = new ToolStripMenuItem();
            languageToolStripMenuItem = new ToolStripMenuItem();
            syncAudioToolStripMenuItem = new ToolStripMenuItem();

            subtitlesToolStripMenuItem = new ToolStripMenuItem();
            subFromFileToolStripMenuItem = new ToolStripMenuItem();
            embeddedSubtitlesToolStripMenuItem = new ToolStripMenuItem();
            onlineSubtitlesToolStripMenuItem = new ToolStripMenuItem();
            syncSubtitlesToolStripMenuItem = new ToolStripMenuItem();
            toggleSubsToolStripMenuItem = new ToolStripMenuItem();

            videoPropertiesToolStripMenuItem = new ToolStripMenuItem();
            sizeToolStripMenuItem = new ToolStripMenuItem();
            scaleToFitToolStripMenuItem = new ToolStripMenuItem();
            origSizeToolStripMenuItem = new ToolStripMenuItem();
            halfSizeToolStripMenuItem = new ToolStripMenuItem();
            doubleSizeToolStripMenuItem = new ToolStripMenuItem();
            aspectRatioToolStripMenuItem = new ToolStripMenuItem();
            cropModesToolStripMenuItem = new ToolStripMenuItem();
            chaptersToolStripMenuItem = new ToolStripMenuItem();
            videoToolStripMenuItem = new ToolStripMenuItem();
            videoAdjustToolStripMenuItem = new ToolStripMenuItem();

            // The "menu" copies are not nested under a Play entry. They are placed directly into
            // the standalone strips, such as playContextMenuStrip for the source commands and
            // controlsContextMenuStrip for Full Screen.
            menuplaybackToolStripMenuItem = new ToolStripMenuItem();
            menuloadFileToolStripMenuItem = new ToolStripMenuItem();
            menufolderToolStripMenuItem = new ToolStripMenuItem();
            menudVDToolStripMenuItem = new ToolStripMenuItem();
            menuaudioCDToolStripMenuItem = new ToolStripMenuItem();
            menuinternetStreamToolStripMenuItem = new ToolStripMenuItem();
            menuSettingsStripMenuItem = new ToolStripMenuItem();
            menufullscreenToolStripMenuItem = new ToolStripMenuItem();

            menuaudioPropertiesToolStripMenuItem = new ToolStripMenuItem();
            menulanguageToolStripMenuItem = new ToolStripMenuItem();
            menusyncAudioToolStripMenuItem = new ToolStripMenuItem();

            menusubtitlesToolStripMenuItem = new ToolStripMenuItem();
            menusubFromFileToolStripMenuItem = new ToolStripMenuItem();
            menuembeddedSubtitlesToolStripMenuItem = new ToolStripMenuItem();
            menuonlineSubtitlesToolStripMenuItem = new ToolStripMenuItem();
            menusyncSubtitlesToolStripMenuItem = new ToolStripMenuItem();
            menutoggleSubsToolStripMenuItem = new ToolStripMenuItem();

            menuvideoPropertiesToolStripMenuItem = new ToolStripMenuItem();
            menusizeToolStripMenuItem = new ToolStripMenuItem();
            menuscaleToFitToolStripMenuItem = new ToolStripMenuItem();
            menuorigSizeToolStripMenuItem = new ToolStripMenuItem();
            menuhalfSizeToolStripMenuItem = new ToolStripMenuItem();
            menudoubleSizeToolStripMenuItem = new ToolStripMenuItem();
            menuaspectRatioToolStripMenuItem = new ToolStripMenuItem();
            menucropModesToolStripMenuItem = new ToolStripMenuItem();
            menuchaptersToolStripMenuItem = new ToolStripMenuItem();
            menuvideoToolStripMenuItem = new ToolStripMenuItem();
            menuvideoAdjustToolStripMenuItem = new ToolStripMenuItem();

            // Each transport and volume command exists only once. All of these items go into
            // controlsContextMenuStrip, so they appear in no other menu built here.
            playPauseToolStripMenuItem = new ToolStripMenuItem();
            stopToolStripMenuItem = new ToolStripMenuItem();
            nextToolStripMenuItem = new ToolStripMenuItem();
            previousToolStripMenuItem = new ToolStripMenuItem();
            jumpAheadToolStripMenuItem = new ToolStripMenuItem();
            jumpBackToolStripMenuItem = new ToolStripMenuItem();
            volumeUpToolStripMenuItem = new ToolStripMenuItem();
            volumeDownToolStripMenuItem = new ToolStripMenuItem();
            volumeMuteToolStripMenuItem = new ToolStripMenuItem();

            // The three help items are used only by helpContextMenuStrip.
            visitToolStripMenuItem = new ToolStripMenuItem();
            updatesToolStripMenuItem = new ToolStripMenuItem();
            aboutToolStripMenuItem = new ToolStripMenuItem();
            #region Setting menus items list

            // Assigning outputWindow.ContextMenuStrip makes WinForms open the general strip on a
            // right-click over that control. None of the other strips built here is attached to a
            // control in this method.
            outputWindow.ContextMenuStrip = contextMenuStrip;
            // The general menu has three top-level entries: Play, which opens the five-source
            // drop-down filled below, then Settings and Fullscreen.
            contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            playbackToolStripMenuItem, SettingsStripMenuItem, fullscreenToolStripMenuItem});
            // Professional rendering is set explicitly only on the general, audio, video and play
            // strips. The controls, audio-language, video-settings, subtitles, help, visualization
            // and chapters strips are left at whatever RenderMode they already have.
            contextMenuStrip.RenderMode = ToolStripRenderMode.Professional;

            // The audio menu shows Play, the visualization and equalizer entries, Settings and
            // Full Screen, in that order. The two middle items are not created in this method, so
            // they must already be assigned when this line runs.
            audioContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            audioplaybackToolStripMenuItem, visualizationToolStripMenuItem, equalizerToolStripMenuItem, audioSettingsStripMenuItem,
            audiofullscreenToolStripMenuItem});
            audioContextMenuStrip.RenderMode = ToolStripRenderMode.Professional;

            // The video menu has seven top-level entries, shown in the order listed: Play, Audio
            // properties, Subtitles, Video properties, Chapters, Settings and Full Screen.
            videoContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            videoplaybackToolStripMenuItem, audioPropertiesToolStripMenuItem, subtitlesToolStripMenuItem, videoPropertiesToolStripMenuItem,
            chaptersToolStripMenuItem, videoSettingsStripMenuItem, videofullscreenToolStripMenuItem});
            videoContextMenuStrip.RenderMode = ToolStripRenderMode.Professional;

            // The Play drop-down lists File, Folder, DVD, Audio CD and URL with no separators.
            // playContextMenuStrip groups the same commands with separators.
            playbackToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            loadFileToolStripMenuItem, folderToolStripMenuItem, dVDToolStripMenuItem, audioCDToolStripMenuItem, internetStreamToolStripMenuItem});
            // This is the only one of the three Play entries given an explicit size of 122 by 22.
            // The audio and video Play entries keep their default size.
            playbackToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            playbackToolStripMenuItem.Text = "Play";
            loadFileToolStripMenuItem.Text = "File";
            // Each source command is wired from all four of its copies (general, audio, video and
            // "menu"), so every menu triggers the same handler. Renaming or replacing a handler
            // means updating four subscriptions.
            loadFileToolStripMenuItem.Click += new System.EventHandler(loadFileToolStripMenuItem_Click);
            folderToolStripMenuItem.Text = "Folder";
            folderToolStripMenuItem.Click += new System.EventHandler(folderToolStripMenuItem_Click);
            dVDToolStripMenuItem.Text = "DVD";
            dVDToolStripMenuItem.Click += new System.EventHandler(dVDToolStripMenuItem_Click);
            audioCDToolStripMenuItem.Text = "Audio CD";
            audioCDToolStripMenuItem.Click += new System.EventHandler(audioCDToolStripMenuItem_Click);
            internetStreamToolStripMenuItem.Text = "URL (Internet stream)";
            internetStreamToolStripMenuItem.Click += new System.EventHandler(internetStreamToolStripMenuItem_Click);
            // Settings and Fullscreen sit at the top level of the general menu beside Play, not
            // inside its drop-down.
            SettingsStripMenuItem.Text = "Settings";
            SettingsStripMenuItem.Click += new System.EventHandler(SettingsStripMenuItem_Click);
            fullscreenToolStripMenuItem.Text = "Fullscreen";
            fullscreenToolStripMenuItem.Click += new System.EventHandler(fullscreenToolStripMenuItem_Click);


            // This is the same five-source drop-down as the general Play entry, with the same
            // handlers. Only the owning strip differs.
            audioplaybackToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            audioloadFileToolStripMenuItem, audiofolderToolStripMenuItem, audiodVDToolStripMenuItem, audioaudioCDToolStripMenuItem, audiointernetStreamToolStripMenuItem});
            audioplaybackToolStripMenuItem.Text = "Play";
            audioloadFileToolStripMenuItem.Text = "File";
            audioloadFileToolStripMenuItem.Click += new System.EventHandler(loadFileToolStripMenuItem_Click);
            audiofolderToolStripMenuItem.Text = "Folder";
            audiofolderToolStripMenuItem.Click += new System.EventHandler(folderToolStripMenuItem_Click);
            audiodVDToolStripMenuItem.Text = "DVD";
            audiodVDToolStripMenuItem.Click += new System.EventHandler(dVDToolStripMenuItem_Click);
            audioaudioCDToolStripMenuItem.Text = "Audio CD";
            audioaudioCDToolStripMenuItem.Click += new System.EventHandler(audioCDToolStripMenuItem_Click);
            audiointernetStreamToolStripMenuItem.Text = "URL (Internet stream)";
            audiointernetStreamToolStripMenuItem.Click += new System.EventHandler(internetStreamToolStripMenuItem_Click);
            audioSettingsStripMenuItem.Text = "Settings";
            audioSettingsStripMenuItem.Click += new System.EventHandler(SettingsStripMenuItem_Click);
            // The audio and video menus label this command "Full Screen", while the general menu
            // uses "Fullscreen". All copies call fullscreenToolStripMenuItem_Click.
            audiofullscreenToolStripMenuItem.Text = "Full Screen";
            audiofullscreenToolStripMenuItem.Click += new System.EventHandler(fullscreenToolStripMenuItem_Click);

            // The video copy of the source drop-down mirrors the audio copy line for line,
            // including its handlers and labels.
            videoplaybackToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            videoloadFileToolStripMenuItem, videofolderToolStripMenuItem, videodVDToolStripMenuItem, videoaudioCDToolStripMenuItem, videointernetStreamToolStripMenuItem});
            videoplaybackToolStripMenuItem.Text = "Play";
            videoloadFileToolStripMenuItem.Text = "File";
            videoloadFileToolStripMenuItem.Click += new System.EventHandler(loadFileToolStripMenuItem_Click);
            videofolderToolStripMenuItem.Text = "Folder";
            videofolderToolStripMenuItem.Click += new System.EventHandler(folderToolStripMenuItem_Click);
            videodVDToolStripMenuItem.Text = "DVD";
            videodVDToolStripMenuItem.Click += new System.EventHandler(dVDToolStripMenuItem_Click);
            videoaudioCDToolStripMenuItem.Text = "Audio CD";
            videoaudioCDToolStripMenuItem.Click += new System.EventHandler(audioCDToolStripMenuItem_Click);
            videointernetStreamToolStripMenuItem.Text = "URL (Internet stream)";
            videointernetStreamToolStripMenuItem.Click += new System.EventHandler(internetStreamToolStripMenuItem_Click);
            videoSettingsStripMenuItem.Text = "Settings";
            videoSettingsStripMenuItem.Click += new System.EventHandler(SettingsStripMenuItem_Click);
            videofullscreenToolStripMenuItem.Text = "Full Screen";
            videofullscreenToolStripMenuItem.Click += new System.EventHandler(fullscreenToolStripMenuItem_Click);

            // playContextMenuStrip lists the sources flat, split by two separators into three
            // groups: File and Folder, DVD and Audio CD, then URL. Each separator is a new object
            // because one ToolStripSeparator cannot appear twice in a strip.
            playContextMenuStrip.Items.Add(menuloadFileToolStripMenuItem);
            playContextMenuStrip.Items.Add(menufolderToolStripMenuItem);
            playContextMenuStrip.Items.Add(new ToolStripSeparator());
            playContextMenuStrip.Items.Add(menudVDToolStripMenuItem);
            playContextMenuStrip.Items.Add(menuaudioCDToolStripMenuItem);
            playContextMenuStrip.Items.Add(new ToolStripSeparator());
            playContextMenuStrip.Items.Add(menuinternetStreamToolStripMenuItem);
            playContextMenuStrip.RenderMode = ToolStripRenderMode.Professional;

            // This strip now has two VisibleChanged handlers. The shared handler subscribed at the
            // top runs first, then playContextMenuStrip_VisibleChanged. The controls, menuA,
            // menuv, subtitles and help strips below follow the same order.
            playContextMenuStrip.VisibleChanged +=
                new EventHandler(playContextMenuStrip_VisibleChanged);

            // The controls strip holds fourteen entries: ten commands and four separators. The
            // five groups are Play/Pause with Stop, Next with Previous, the two jumps, the three
            // volume commands, and Full Screen.
            controlsContextMenuStrip.Items.Add(playPauseToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(stopToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(new ToolStripSeparator());
            controlsContextMenuStrip.Items.Add(nextToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(previousToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(new ToolStripSeparator());
            controlsContextMenuStrip.Items.Add(jumpAheadToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(jumpBackToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(new ToolStripSeparator());
            controlsContextMenuStrip.Items.Add(volumeUpToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(volumeDownToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(volumeMuteToolStripMenuItem);
            controlsContextMenuStrip.Items.Add(new ToolStripSeparator());
            controlsContextMenuStrip.Items.Add(menufullscreenToolStripMenuItem);

            controlsContextMenuStrip.VisibleChanged +=
                new EventHandler(controlsContextMenuStrip_VisibleChanged);

            // The standalone audio strip holds Audio language and Sync audio.
            // menuAContextMenuStrip gets no explicit RenderMode in this method.
            menuAContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            menulanguageToolStripMenuItem, menusyncAudioToolStripMenuItem});
            menuAContextMenuStrip.VisibleChanged +=
                new EventHandler(menuAContextMenuStrip_VisibleChanged);

            // The standalone video strip holds four entries: Size, Aspect ratio, Crop modes and
            // Video Adjustments.
            menuvContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            menusizeToolStripMenuItem, menuaspectRatioToolStripMenuItem, menucropModesToolStripMenuItem, menuvideoAdjustToolStripMenuItem});
            menuvContextMenuStrip.VisibleChanged +=
                new EventHandler(menuvContextMenuStrip_VisibleChanged);

            // The standalone subtitles strip holds five entries: Load from file, Embedded
            // subtitles, Online subtitles, Sync subtitles and Show subtitles. Their labels and
            // handlers are set further down.
            subtitlesContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            menusubFromFileToolStripMenuItem, menuembeddedSubtitlesToolStripMenuItem, menuonlineSubtitlesToolStripMenuItem,
            menusyncSubtitlesToolStripMenuItem, menutoggleSubsToolStripMenuItem});
            subtitlesContextMenuStrip.VisibleChanged +=
                new EventHandler(subtitlesContextMenuStrip_VisibleChanged);

            // The help strip has two link-style entries, a separator, then the About entry.
            helpContextMenuStrip.Items.Add(visitToolStripMenuItem);
            helpContextMenuStrip.Items.Add(updatesToolStripMenuItem);
            helpContextMenuStrip.Items.Add(new ToolStripSeparator());
            helpContextMenuStrip.Items.Add(aboutToolStripMenuItem);

            helpContextMenuStrip.VisibleChanged +=
                new EventHandler(helpContextMenuStrip_VisibleChanged);

            visitToolStripMenuItem.Text = "Visit Norvavio.org";
            visitToolStripMenuItem.Click += new System.EventHandler(visitToolStripMenuItem_Click);
            updatesToolStripMenuItem.Text = "Check for updates";
            updatesToolStripMenuItem.Click += new System.EventHandler(updatesToolStripMenuItem_Click);
            aboutToolStripMenuItem.Text = "About Norvavio...";
            aboutToolStripMenuItem.Click += new System.EventHandler(aboutToolStripMenuItem_Click);

            // Play/Pause and the three volume items keep the default Enabled state of true. Stop,
            // Next, Previous and both jumps are disabled below, so they stay greyed out until some
            // other code sets Enabled to true.
            playPauseToolStripMenuItem.Text = "Play/Pause";
            playPauseToolStripMenuItem.Click += new System.EventHandler(playPauseToolStripMenuItem_Click);
            stopToolStripMenuItem.Text = "Stop";
            stopToolStripMenuItem.Click += new System.EventHandler(stopToolStripMenuItem_Click);
            stopToolStripMenuItem.Enabled = false;
            nextToolStripMenuItem.Text = "Next";
            nextToolStripMenuItem.Click += new System.EventHandler(nextToolStripMenuItem_Click);
            nextToolStripMenuItem.Enabled = false;
            previousToolStripMenuItem.Text = "Previous";
            previousToolStripMenuItem.Click += new System.EventHandler(previousToolStripMenuItem_Click);
            previousToolStripMenuItem.Enabled = false;
            jumpAheadToolStripMenuItem.Text = "Jump Forward";
            jumpAheadToolStripMenuItem.Click += new System.EventHandler(jumpAheadToolStripMenuItem_Click);
            jumpAheadToolStripMenuItem.Enabled = false;
            jumpBackToolStripMenuItem.Text = "Jump Backward";
            jumpBackToolStripMenuItem.Click += new System.EventHandler(jumpBackToolStripMenuItem_Click);
            jumpBackToolStripMenuItem.Enabled = false;
            volumeUpToolStripMenuItem.Text = "Volume Up";
            volumeUpToolStripMenuItem.Click += new System.EventHandler(volumeUpToolStripMenuItem_Click);
            volumeDownToolStripMenuItem.Text = "Volume Down";
            volumeDownToolStripMenuItem.Click += new System.EventHandler(volumeDownToolStripMenuItem_Click);
            volumeMuteToolStripMenuItem.Text = "Mute";
            volumeMuteToolStripMenuItem.Click += new System.EventHandler(volumeMuteToolStripMenuItem_Click);

            // The "menu" source copies get the same labels and handlers as the general, audio and
            // video copies. This keeps playContextMenuStrip consistent with the Play drop-downs.
            menuloadFileToolStripMenuItem.Text = "File";
            menuloadFileToolStripMenuItem.Click += new System.EventHandler(loadFileToolStripMenuItem_Click);
            menufolderToolStripMenuItem.Text = "Folder";
            menufolderToolStripMenuItem.Click += new System.EventHandler(folderToolStripMenuItem_Click);
            menudVDToolStripMenuItem.Text = "DVD";
            menudVDToolStripMenuItem.Click += new System.EventHandler(dVDToolStripMenuItem_Click);
            menuaudioCDToolStripMenuItem.Text = "Audio CD";
            menuaudioCDToolStripMenuItem.Click += new System.EventHandler(audioCDToolStripMenuItem_Click);
            menuinternetStreamToolStripMenuItem.Text = "URL (Internet stream)";
            menuinternetStreamToolStripMenuItem.Click += new System.EventHandler(internetStreamToolStripMenuItem_Click);
            menufullscreenToolStripMenuItem.Text = "Full Screen";
            menufullscreenToolStripMenuItem.Click += new System.EventHandler(fullscreenToolStripMenuItem_Click);

            // No Click handler is attached to the Audio language entry in this method; only Sync
            // audio gets one.
            menulanguageToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            menulanguageToolStripMenuItem.Text = "Audio language";
            menusyncAudioToolStripMenuItem.Text = "Sync audio";
            menusyncAudioToolStripMenuItem.Click += new System.EventHandler(syncAudioToolStripMenuItem_Click);

            // This unprefixed pair forms the Audio properties drop-down of the video menu. It
            // repeats the menuA labels and shares syncAudioToolStripMenuItem_Click.
            audioPropertiesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            languageToolStripMenuItem, syncAudioToolStripMenuItem});
            audioPropertiesToolStripMenuItem.Text = "Audio properties";
            languageToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            languageToolStripMenuItem.Text = "Audio language";
            syncAudioToolStripMenuItem.Text = "Sync audio";
            syncAudioToolStripMenuItem.Click += new System.EventHandler(syncAudioToolStripMenuItem_Click);

            // The unprefixed subtitle items form the Subtitles drop-down of the video menu. The
            // "menu" copies configured next belong to subtitlesContextMenuStrip.
            subtitlesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            subFromFileToolStripMenuItem, embeddedSubtitlesToolStripMenuItem, onlineSubtitlesToolStripMenuItem, syncSubtitlesToolStripMenuItem, toggleSubsToolStripMenuItem});
            subtitlesToolStripMenuItem.Text = "Subtitles";
            // Both Load from file copies use subFromFile_Click. Neither Embedded subtitles copy
            // gets a Click handler in this method.
            menusubFromFileToolStripMenuItem.Text = "Load from file";
            menusubFromFileToolStripMenuItem.Click += new System.EventHandler(subFromFile_Click);
            menuembeddedSubtitlesToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            menuembeddedSubtitlesToolStripMenuItem.Text = "Embedded subtitles";
            menuonlineSubtitlesToolStripMenuItem.Text = "Online subtitles";
            menuonlineSubtitlesToolStripMenuItem.Click += new System.EventHandler(onlineSubtitlesToolStripMenuItem_Click);
            menusyncSubtitlesToolStripMenuItem.Text = "Sync subtitles";
            menusyncSubtitlesToolStripMenuItem.Click += new System.EventHandler(syncSubtitlesToolStripMenuItem_Click);
            menutoggleSubsToolStripMenuItem.Text = "Show subtitles";
            menutoggleSubsToolStripMenuItem.Click += new System.EventHandler(toggleSubsToolStripMenuItem_Click);

            subFromFileToolStripMenuItem.Text = "Load from file";
            subFromFileToolStripMenuItem.Click += new System.EventHandler(subFromFile_Click);
            embeddedSubtitlesToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            embeddedSubtitlesToolStripMenuItem.Text = "Embedded subtitles";
            onlineSubtitlesToolStripMenuItem.Text = "Online subtitles";
            onlineSubtitlesToolStripMenuItem.Click += new System.EventHandler(onlineSubtitlesToolStripMenuItem_Click);
            syncSubtitlesToolStripMenuItem.Text = "Sync subtitles";
            syncSubtitlesToolStripMenuItem.Click += new System.EventHandler(syncSubtitlesToolStripMenuItem_Click);
            toggleSubsToolStripMenuItem.Text = "Show subtitles";
            toggleSubsToolStripMenuItem.Click += new System.EventHandler(toggleSubsToolStripMenuItem_Click);

            // The Video properties drop-down takes the unprefixed Size, Aspect ratio, Crop modes
            // and Video Adjustments items, which are configured further down.
            videoPropertiesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            sizeToolStripMenuItem, aspectRatioToolStripMenuItem, cropModesToolStripMenuItem, videoAdjustToolStripMenuItem});
            videoPropertiesToolStripMenuItem.Text = "Video properties";

            // The four "menu" size commands become the Size sub-menu of menuvContextMenuStrip.
            // Each one keeps its own handler rather than sharing one as the ratio lists do.
            menusizeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            menuscaleToFitToolStripMenuItem, menuorigSizeToolStripMenuItem, menuhalfSizeToolStripMenuItem, menudoubleSizeToolStripMenuItem});
            menusizeToolStripMenuItem.Text = "Size";
            menuvideoAdjustToolStripMenuItem.Text = "Video Adjustments";
            menuvideoAdjustToolStripMenuItem.Click += new System.EventHandler(videoAdjustToolStripMenuItem_Click);
            menuscaleToFitToolStripMenuItem.Text = "Scale to fit";
            menuscaleToFitToolStripMenuItem.Click += new System.EventHandler(scaleToFitToolStripMenuItem_Click);
            menuorigSizeToolStripMenuItem.Text = "Original size";
            menuorigSizeToolStripMenuItem.Click += new System.EventHandler(origSizeToolStripMenuItem_Click);
            menuhalfSizeToolStripMenuItem.Text = "Half size";
            menuhalfSizeToolStripMenuItem.Click += new System.EventHandler(halfSizeToolStripMenuItem_Click);
            menudoubleSizeToolStripMenuItem.Text = "Double size";
            menudoubleSizeToolStripMenuItem.Click += new System.EventHandler(doubleSizeToolStripMenuItem_Click);

            // Each aspect ratio choice is created inline by DropDownItems.Add(text, image,
            // handler): a ToolStripMenuItem with no image and aspectRatioClicked as its Click
            // handler. All the choices share that handler. The clicked item arrives as sender, and
            // its Text or its position in the list is all that sets it apart from the others.
            menuaspectRatioToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            menuaspectRatioToolStripMenuItem.Text = "Aspect ratio";
            // There are seven choices in this order: Standard, 1:1, 4:3, 16:9, 16:10, 5:4, 2.21:1.
            // The unprefixed Aspect ratio list below repeats them. Both lists feed the same
            // handler, so keep their labels and order matching.
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("Standard", null, aspectRatioClicked);
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("1:1", null, aspectRatioClicked);
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("4:3", null, aspectRatioClicked);
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("16:9", null, aspectRatioClicked);
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("16:10", null, aspectRatioClicked);
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("5:4", null, aspectRatioClicked);
            menuaspectRatioToolStripMenuItem.DropDownItems.Add("2.21:1", null, aspectRatioClicked);

            // Crop modes has ten choices, all routed to cropModesClicked. They are the seven
            // aspect labels plus 1.85:1, inserted after 5:4, and 2.35:1 and 2.39:1 appended at the
            // end.
            menucropModesToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            menucropModesToolStripMenuItem.Text = "Crop modes";
            menucropModesToolStripMenuItem.DropDownItems.Add("Standard", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("1:1", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("4:3", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("16:9", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("16:10", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("5:4", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("1.85:1", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("2.21:1", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("2.35:1", null, cropModesClicked);
            menucropModesToolStripMenuItem.DropDownItems.Add("2.39:1", null, cropModesClicked);

            // The "menu" Chapters item gets only a size and a label here, with no drop-down
            // entries and no Click handler.
            menuchaptersToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            menuchaptersToolStripMenuItem.Text = "Chapters";

            // The unprefixed video property items serve the video menu's Video properties
            // drop-down. Each is wired to the same handler as its "menu" twin above.
            videoAdjustToolStripMenuItem.Text = "Video Adjustments";
            videoAdjustToolStripMenuItem.Click += new System.EventHandler(videoAdjustToolStripMenuItem_Click);
            scaleToFitToolStripMenuItem.Text = "Scale to fit";
            scaleToFitToolStripMenuItem.Click += new System.EventHandler(scaleToFitToolStripMenuItem_Click);
            origSizeToolStripMenuItem.Text = "Original size";
            origSizeToolStripMenuItem.Click += new System.EventHandler(origSizeToolStripMenuItem_Click);
            halfSizeToolStripMenuItem.Text = "Half size";
            halfSizeToolStripMenuItem.Click += new System.EventHandler(halfSizeToolStripMenuItem_Click);
            doubleSizeToolStripMenuItem.Text = "Double size";
            doubleSizeToolStripMenuItem.Click += new System.EventHandler(doubleSizeToolStripMenuItem_Click);

            // This is the video menu's copy of the seven aspect ratio choices. It must match the
            // list above, since aspectRatioClicked receives items from both.
            aspectRatioToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            aspectRatioToolStripMenuItem.Text = "Aspect ratio";
            aspectRatioToolStripMenuItem.DropDownItems.Add("Standard", null, aspectRatioClicked);
            aspectRatioToolStripMenuItem.DropDownItems.Add("1:1", null, aspectRatioClicked);
            aspectRatioToolStripMenuItem.DropDownItems.Add("4:3", null, aspectRatioClicked);
            aspectRatioToolStripMenuItem.DropDownItems.Add("16:9", null, aspectRatioClicked);
            aspectRatioToolStripMenuItem.DropDownItems.Add("16:10", null, aspectRatioClicked);
            aspectRatioToolStripMenuItem.DropDownItems.Add("5:4", null, aspectRatioClicked);
            aspectRatioToolStripMenuItem.DropDownItems.Add("2.21:1", null, aspectRatioClicked);

            // This is the video menu's copy of the ten crop choices, matching the "menu" list in
            // labels and order for cropModesClicked.
            cropModesToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            cropModesToolStripMenuItem.Text = "Crop modes";
            cropModesToolStripMenuItem.DropDownItems.Add("Standard", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("1:1", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("4:3", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("16:9", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("16:10", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("5:4", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("1.85:1", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("2.21:1", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("2.35:1", null, cropModesClicked);
            cropModesToolStripMenuItem.DropDownItems.Add("2.39:1", null, cropModesClicked);

            // The Chapters entry of the video menu gets a size of 153 by 22 and its label. No
            // drop-down entries or Click handler are attached to it in this method.
            chaptersToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            chaptersToolStripMenuItem.Text = "Chapters";

            menusizeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            menuscaleToFitToolStripMenuItem, menuorigSizeToolStripMenuItem, menuhalfSizeToolStripMenuItem, menudoubleSizeToolStripMenuItem});
            menusizeToolStripMenuItem.Text = "Size";
            
            // The four unprefixed size commands fill the Size sub-menu inside the video menu's
            // Video properties drop-down. Without this line that sub-menu would have no entries.
            sizeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            scaleToFitToolStripMenuItem, origSizeToolStripMenuItem, halfSizeToolStripMenuItem, doubleSizeToolStripMenuItem});
            sizeToolStripMenuItem.Text = "Size";
            videoAdjustToolStripMenuItem.Text = "Video Adjustments";
            scaleToFitToolStripMenuItem.Text = "Scale to fit";
            origSizeToolStripMenuItem.Text = "Original size";
            halfSizeToolStripMenuItem.Text = "Half size";
            doubleSizeToolStripMenuItem.Text = "Double size";

            menuaspectRatioToolStripMenuItem.Text = "Aspect ratio";
            menucropModesToolStripMenuItem.Text = "Crop modes";
            menuchaptersToolStripMenuItem.Text = "Chapters";
            #endregion Setting menus items list
        }
    }
}

#pragma warning restore 1591
