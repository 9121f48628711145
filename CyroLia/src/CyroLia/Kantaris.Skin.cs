/*
 * Builds the player's look from one skin description. It registers a font file, loads an XML file
 * from a skin folder under the startup directory, and walks every graphics element in document
 * order. Each element's name child selects a switch case that loads the image named by its
 * imagepath child, reads its rectangle with getRectangle, or both. The results go to the window
 * edges, tab strip, control panel, playlist, output-window panels or plug-in download view. Some
 * cases also size a control from the rectangle height or cut an image into caps and a middle with
 * crop. Scrollbar images are collected across the loop and handed to three list controls
 * afterwards.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.IO;
using PlayUtilities;
using Declarations;
using Declarations.Players;
using Declarations.Events;
using Declarations.Media;
using Implementation;
using Microsoft.VisualBasic.FileIO;
using SearchOption = Microsoft.VisualBasic.FileIO.SearchOption;
using CookComputing.XmlRpc;
using System.Runtime.Serialization.Formatters.Binary;



namespace CyroLia
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    public partial class Kantaris : Form
    {
        /// <summary>
        /// Reads every skin entry in one pass and assigns images and layout rectangles straight
        /// onto child controls, so it must run after those controls exist. Nothing here catches
        /// exceptions. A failed image load, XML read or number parse ends the method, and every
        /// entry after that point stays unassigned.
        /// </summary>
        private void loadSkin()
        {
            // Each scrollbar image starts as a 1x1 bitmap so that the init calls after the loop
            // receive a non-null image even when the skin has no entry for it. A matching entry
            // replaces the placeholder reference.
            Image ScrollbarBackgroundPic = new Bitmap(1, 1);
            Image ScrollbarHandlePic = new Bitmap(1, 1);
            Image ScrollbarHandleTopPic = new Bitmap(1, 1);
            Image ScrollbarHandleBottomPic = new Bitmap(1, 1);

            // The font must be registered before the loop, because the TrackName, TimePast and
            // TimeRemaining cases build fonts from pfc.Families[0]. The path is formed by plain
            // string concatenation with a backslash separator.
            pfc.AddFontFile(startup + "\\skins\\screenfont.ttf"); //add led font

            XmlDocument skin = new XmlDocument();
            // Every imagepath value is appended to this folder path. Imagepath entries in the XML
            // are therefore relative to the skin folder and need no leading backslash, since this
            // path already ends in one. For example, an imagepath of play.png resolves to startup
            // followed by \skins\Brarerix\play.png.
            string skinPath = startup + "\\skins\\Brarerix\\";
            // XmlDocument.Load throws if the file is missing or is not well-formed XML. In that
            // case skin loading ends before any control is touched.
            skin.Load(skinPath + "skin.xml");

            // GetElementsByTagName matches graphics elements at any depth, in document order. When
            // two elements share a name, the later element's assignments overwrite the earlier
            // one's.
            XmlNodeList nn = skin.GetElementsByTagName("graphics");
            // r is reused by the two background cases, which need the rectangle twice: once for
            // the setter and once for the control height.
            Rectangle r;
            // seekbg holds the full seekbar background only long enough to cut its three pieces.
            Image seekbg;

            foreach (XmlNode gg in nn)
            {
                // Names are compared case-sensitively, and a name that matches no case is ignored
                // without error. If an element lacks a name child, SelectSingleNode returns null
                // and InnerText then throws NullReferenceException. The same happens when a case
                // reads a missing imagepath or width child.
                switch (gg.SelectSingleNode("name").InnerText)
                {
                    // The left and right window edges are each built from three images: a top
                    // piece, a middle piece and a bottom piece.
                    case "topLeft":
                        leftEdge.top =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "middleLeft":
                        leftEdge.middle =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        // The edge column takes its width from the middle image, so the skin's
                        // middle piece alone sets how wide the left border is. The top and bottom
                        // images do not affect it.
                        leftEdge.Width = leftEdge.middle.Width;
                        break;
                    case "bottomLeft":
                        leftEdge.bottom =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    // The right-edge entries mirror the left ones and fill rightEdge instead.
                    case "topRight":
                        rightEdge.top =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "middleRight":
                        rightEdge.middle =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        // The same rule applies to the right border: its width equals the width of
                        // the middle right image, regardless of the top and bottom pieces.
                        rightEdge.Width = rightEdge.middle.Width;
                        break;
                    case "bottomRight":
                        rightEdge.bottom =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    // The top background goes to the tab strip together with its rectangle. The
                    // strip's height is then forced to the rectangle's height so the control
                    // matches the skin art. For example, a rectangle 34 pixels tall makes
                    // tabsControl 34 pixels tall.
                    case "topBackground":
                        r = getRectangle(gg);
                        tabsControl.setBackground(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), r);
                        tabsControl.Height = r.Height;
                        break;
                    // The bottom background does the same for the control panel: the panel's
                    // height becomes the rectangle's height.
                    case "bottomBackground":
                        r = getRectangle(gg);
                        controlPanel.setBackground(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), r);
                        controlPanel.Height = r.Height;
                        break;
                    // The splitter image comes from imagepath, while its width is read from a
                    // separate width child. Convert.ToInt32 throws FormatException for non-numeric
                    // text and OverflowException for values beyond the Int32 range.
                    case "Splitter":
                        splitContainer.image =
                            ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        splitContainer.SplitterWidth = System.Convert.ToInt32(
                            gg.SelectSingleNode("width").InnerText);
                        break;
                    // Each scrollbar case fills the local variable used by the init calls after
                    // the loop. It also gives the plug-in download view its own image, read by a
                    // second FromFile call instead of reusing the local reference.
                    case "ScrollbarBackground":
                        // The reference stored in this local is what the three init calls after
                        // the loop receive.
                        ScrollbarBackgroundPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        // The field name ScBackPic on pluginsDownLoad differs from the skin name
                        // ScrollbarBackground. The other three scrollbar cases keep matching
                        // names.
                        pluginsDownLoad.ScBackPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "ScrollbarHandle":
                        ScrollbarHandlePic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        pluginsDownLoad.ScrollbarHandlePic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "ScrollbarHandleTop":
                        ScrollbarHandleTopPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        pluginsDownLoad.ScrollbarHandleTopPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "ScrollbarHandleBottom":
                        ScrollbarHandleBottomPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        pluginsDownLoad.ScrollbarHandleBottomPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    // The tab, minimize, maximize, fullscreen and close buttons of the tab strip
                    // each get three states: Standard, Hover and Pressed. Each state is passed to
                    // a setter as one image plus the rectangle read from the same element.
                    case "Tab1Standard":
                        tabsControl.setTab1Standard(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "Tab2Standard":
                        tabsControl.setTab2Standard(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "MinimizeStandard":
                        tabsControl.setMinimizeStandard(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "MaximizeStandard":
                        tabsControl.setMaximizeStandard(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "FullscreenStandard":
                        tabsControl.setFullscreenStandard(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "CloseStandard":
                        tabsControl.setCloseStandard(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    // Hover variants follow the same image-plus-rectangle pattern as the Standard
                    // variants above.
                    case "Tab1Hover":
                        tabsControl.setTab1Hover(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "Tab2Hover":
                        tabsControl.setTab2Hover(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "MinimizeHover":
                        tabsControl.setMinimizeHover(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "MaximizeHover":
                        tabsControl.setMaximizeHover(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "FullscreenHover":
                        tabsControl.setFullscreenHover(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "CloseHover":
                        tabsControl.setCloseHover(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    // Pressed variants complete the three states for each tab-strip button.
                    case "Tab1Pressed":
                        tabsControl.setTab1Pressed(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "Tab2Pressed":
                        tabsControl.setTab2Pressed(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "MinimizePressed":
                        tabsControl.setMinimizePressed(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "MaximizePressed":
                        tabsControl.setMaximizePressed(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "FullscreenPressed":
                        tabsControl.setFullscreenPressed(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    case "ClosePressed":
                        tabsControl.setClosePressed(
                            (Bitmap)
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText), getRectangle(gg));
                        break;
                    // TabTextFill passes only an image to setBrushes. No rectangle is read from
                    // this element.
                    case "TabTextFill":
                        tabsControl.setBrushes(
                            (Bitmap)ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText));
                        break;
                    // The tab-text, menu-strip and title-bar entries carry layout only. They read
                    // a rectangle and load no image, so their imagepath child is never read.
                    case "TabText1":
                        tabsControl.tabTextRect1 = getRectangle(gg);
                        break;
                    case "TabText2":
                        tabsControl.tabTextRect2 = getRectangle(gg);
                        break;
                    case "menuStrip":
                        tabsControl.menuStripRect = getRectangle(gg);
                        break;
                    case "TitleBar":
                        tabsControl.titleBarRect = getRectangle(gg);
                        // The title text is taken from the form's Text at the moment this entry is
                        // read. Later changes to the form's Text are not carried over by this
                        // assignment alone.
                        tabsControl.titleBarText = this.Text;
                        break;
                    // Control-panel entries store an image field and a rectangle field in pairs.
                    // The field suffix marks the state: H for hover, P for pressed and A for
                    // activated, with AH and AP for activated hover and activated pressed.
                    case "SkipBackwardStandard":
                        controlPanel.skipBImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.skipBRect = getRectangle(gg);
                        break;
                    case "SkipForwardStandard":
                        controlPanel.skipFImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.skipFRect = getRectangle(gg);
                        break;
                    // Stop, play and open read only an image and a rectangle; no control is
                    // resized by these cases.
                    case "StopStandard":
                        controlPanel.stopImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.stopRect = getRectangle(gg);
                        break;
                    case "PlayStandard":
                        controlPanel.playImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playRect = getRectangle(gg);
                        break;
                    // The skin name Open maps to the eject fields, so OpenStandard fills
                    // ejectImage and ejectRect.
                    case "OpenStandard":
                        controlPanel.ejectImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.ejectRect = getRectangle(gg);
                        break;
                    // Activated entries fill the A fields, which are kept separate from the
                    // Standard fields of the same settings, info and playlist buttons.
                    case "SettingsButtonActivated":
                        controlPanel.settingsAImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.settingsARect = getRectangle(gg);
                        break;
                    case "InfoButtonActivated":
                        controlPanel.infoAImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.infoARect = getRectangle(gg);
                        break;
                    // The two bottom decoration images are placed by their rectangles in the same
                    // way as buttons.
                    case "BottomDeco1":
                        controlPanel.deco1Image =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.deco1Rect = getRectangle(gg);
                        break;
                    case "BottomDeco2":
                        controlPanel.deco2Image =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.deco2Rect = getRectangle(gg);
                        break;
                    case "PlaylistButtonActivated":
                        controlPanel.playlistAImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playlistARect = getRectangle(gg);
                        break;
                    case "SettingsButtonStandard":
                        controlPanel.settingsImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.settingsRect = getRectangle(gg);
                        break;
                    case "InfoButtonStandard":
                        controlPanel.infoImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.infoRect = getRectangle(gg);
                        break;
                    case "PlaylistButtonStandard":
                        controlPanel.playlistImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playlistRect = getRectangle(gg);
                        break;
                    // Fast-forward and rewind read only their Standard state here. Their Hover and
                    // Pressed states come from separate entries further down.
                    case "FastforwardStandard":
                        controlPanel.fastforwardImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.fastforwardRect = getRectangle(gg);
                        break;
                    case "RewindStandard":
                        controlPanel.rewindImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.rewindRect = getRectangle(gg);
                        break;
                    // Hover entries fill the H fields for each control-panel button.
                    case "SkipBackwardHover":
                        controlPanel.skipBHImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.skipBHRect = getRectangle(gg);
                        break;
                    case "SkipForwardHover":
                        controlPanel.skipFHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.skipFHRect = getRectangle(gg);
                        break;
                    case "StopHover":
                        controlPanel.stopHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.stopHRect = getRectangle(gg);
                        break;
                    case "PlayHover":
                        controlPanel.playHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playHRect = getRectangle(gg);
                        break;
                    case "OpenHover":
                        controlPanel.ejectHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.ejectHRect = getRectangle(gg);
                        break;
                    case "SettingsButtonHover":
                        controlPanel.settingsHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.settingsHRect = getRectangle(gg);
                        break;
                    case "InfoButtonHover":
                        controlPanel.infoHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.infoHRect = getRectangle(gg);
                        break;
                    case "PlaylistButtonHover":
                        controlPanel.playlistHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playlistHRect = getRectangle(gg);
                        break;
                    // Activated-hover entries combine both suffixes into AH.
                    case "SettingsButtonActivatedHover":
                        controlPanel.settingsAHImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.settingsAHRect = getRectangle(gg);
                        break;
                    case "InfoButtonActivatedHover":
                        controlPanel.infoAHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.infoAHRect = getRectangle(gg);
                        break;
                    case "PlaylistButtonActivatedHover":
                        controlPanel.playlistAHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playlistAHRect = getRectangle(gg);
                        break;
                    // Pressed entries fill the P fields.
                    case "FastforwardPressed":
                        controlPanel.fastforwardPImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.fastforwardPRect = getRectangle(gg);
                        break;
                    case "FastforwardHover":
                        controlPanel.fastforwardHImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.fastforwardHRect = getRectangle(gg);
                        break;
                    case "RewindHover":
                        controlPanel.rewindHImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.rewindHRect = getRectangle(gg);
                        break;
                    case "SkipBackwardPressed":
                        controlPanel.skipBPImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.skipBPRect = getRectangle(gg);
                        break;
                    case "SkipForwardPressed":
                        controlPanel.skipFPImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.skipFPRect = getRectangle(gg);
                        break;
                    case "StopPressed":
                        controlPanel.stopPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.stopPRect = getRectangle(gg);
                        break;
                    case "PlayPressed":
                        controlPanel.playPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playPRect = getRectangle(gg);
                        break;
                    case "OpenPressed":
                        controlPanel.ejectPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.ejectPRect = getRectangle(gg);
                        break;
                    case "SettingsButtonPressed":
                        controlPanel.settingsPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.settingsPRect = getRectangle(gg);
                        break;
                    case "InfoButtonPressed":
                        controlPanel.infoPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.infoPRect = getRectangle(gg);
                        break;
                    case "PlaylistButtonPressed":
                        controlPanel.playlistPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playlistPRect = getRectangle(gg);
                        break;
                    // Activated-pressed entries fill the AP fields.
                    case "SettingsButtonActivatedPressed":
                        controlPanel.settingsAPImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.settingsAPRect = getRectangle(gg);
                        break;
                    case "InfoButtonActivatedPressed":
                        controlPanel.infoAPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.infoAPRect = getRectangle(gg);
                        break;
                    case "PlaylistButtonActivatedPressed":
                        controlPanel.playlistAPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playlistAPRect = getRectangle(gg);
                        break;
                    case "RewindPressed":
                        controlPanel.rewindPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.rewindPRect = getRectangle(gg);
                        break;
                    // Pause art is stored in the playA fields rather than in separately named
                    // pause fields. PauseStandard, PauseHover and PausePressed therefore map to
                    // playAImage, playAHImage and playAPImage, each with its rectangle.
                    case "PauseStandard":
                        controlPanel.playAImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playARect = getRectangle(gg);
                        break;
                    case "PauseHover":
                        controlPanel.playAHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playAHRect = getRectangle(gg);
                        break;
                    case "PausePressed":
                        controlPanel.playAPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.playAPRect = getRectangle(gg);
                        break;
                    // The volume icon and the mute icon each get one image and one rectangle.
                    case "VolumeIcon":
                        controlPanel.volumeImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.volumeRect = getRectangle(gg);
                        break;
                    case "MuteIcon":
                        controlPanel.muteIconImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.muteIconRect = getRectangle(gg);
                        break;
                    // The volume background is cut into three horizontal pieces: a 20-pixel left
                    // cap, a 20-pixel right cap and the middle between them. For a 300-pixel-wide
                    // image, the left cap covers x 0 to 19, the right cap covers x 280 to 299, and
                    // the middle starts at x 20 and is 260 wide. An image 40 pixels wide or less
                    // gives a middle width of zero or below.
                    case "VolumeBackground":
                        controlPanel.volback = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        // The left cap is cut from volback while volback still points at the full
                        // image.
                        controlPanel.voltback = 
                            crop(controlPanel.volback, 20, controlPanel.volback.Height, 0, 0);
                        // The right cap starts at Width - 20 of the full image.
                        controlPanel.volbback =
                            crop(controlPanel.volback, 20, controlPanel.volback.Height, controlPanel.volback.Width-20, 0);
                        // volfull keeps a reference to the full image because the next statement
                        // replaces volback. The full image is still needed as the source of that
                        // crop and for the Dispose call afterwards.
                        Image volfull = controlPanel.volback;
                        // The arguments are evaluated before the assignment, so this crop still
                        // reads the full image. Only after it returns does volback become the
                        // middle strip.
                        controlPanel.volback =
                            crop(controlPanel.volback, controlPanel.volback.Width-40, controlPanel.volback.Height, 20, 0);
                        // The full image is released only after all three pieces have been cut
                        // from it. Disposing it any earlier would leave the remaining crop calls
                        // reading a disposed image.
                        volfull.Dispose();

                        controlPanel.volBackRect = getRectangle(gg);
                        break;
                    // The screen background uses the same 20-pixel caps and middle split as the
                    // volume background. Here, though, screenBackImage keeps the full loaded image
                    // alongside the three pieces instead of being replaced and disposed.
                    case "ScreenBackground":
                        controlPanel.screenBackImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        // The left cap is 20 pixels wide from x 0, at full height.
                        controlPanel.screenBackLeft =
                            crop(controlPanel.screenBackImage, 20, controlPanel.screenBackImage.Height, 0, 0);
                        // The right cap is 20 pixels wide starting at Width - 20. For a
                        // 500-pixel-wide image it starts at x 480.
                        controlPanel.screenBackRight =
                            crop(controlPanel.screenBackImage, 20, controlPanel.screenBackImage.Height,
                            controlPanel.screenBackImage.Width - 20, 0);
                        // The middle piece is Width - 40 wide starting at x 20. For a
                        // 500-pixel-wide image that is 460 pixels, covering x 20 to 479.
                        controlPanel.screenBackMiddle =
                            crop(controlPanel.screenBackImage, controlPanel.screenBackImage.Width - 40,
                            controlPanel.screenBackImage.Height, 20, 0);

                        controlPanel.screenBackRect = getRectangle(gg);
                        break;
                    // The seekbar background is split the same way into seekLBack, seekRBack and
                    // seekBack. The full image lives only in the local seekbg and is disposed once
                    // all three pieces exist.
                    case "SeekbarBackground":
                        seekbg = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.seekLBack = crop(seekbg, 20, seekbg.Height, 0, 0);
                        controlPanel.seekRBack = crop(seekbg, 20, seekbg.Height, seekbg.Width - 20, 0);
                        controlPanel.seekBack =
                            crop(seekbg, seekbg.Width - 40,
                            seekbg.Height, 20, 0);
                        // Disposal comes only after all three crops have read from seekbg.
                        seekbg.Dispose();

                        controlPanel.seekBackRect = getRectangle(gg);
                        break;
                    // Progress images are split in two: a 5-pixel left piece and the remainder.
                    // For a 200-pixel-wide image, seekleftprog covers x 0 to 4 and seekprogress is
                    // 195 wide starting at x 5. The source is disposed after both crops.
                    case "SeekbarProgress":
                        Image seekbgprog = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.seekleftprog =
                            crop(seekbgprog, 5, seekbgprog.Height, 0, 0);
                        controlPanel.seekprogress =
                            crop(seekbgprog, seekbgprog.Width - 5, seekbgprog.Height, 5, 0);
                        seekbgprog.Dispose();

                        controlPanel.seekprogressRect = getRectangle(gg);
                        break;
                    // The volume progress image is split exactly like the seekbar progress: a
                    // 5-pixel left piece, then the rest from x 5, with the source disposed
                    // afterwards.
                    case "VolumeProgress":
                        Image volbgprog = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.volleftprog =
                            crop(volbgprog, 5, volbgprog.Height, 0, 0);
                        controlPanel.volprogress =
                            crop(volbgprog, volbgprog.Width - 5, volbgprog.Height, 5, 0);
                        volbgprog.Dispose();

                        controlPanel.volumeProgressRect = getRectangle(gg);
                        break;
                    // For the playlist bottom bar, the playlist control's height is set from the
                    // rectangle as well as storing the image and rectangle. getRectangle reads
                    // that rectangle a second time from the same element.
                    case "PlaylistBottomBackground":
                        playlistcontrol1.plControl1.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.backRect = getRectangle(gg);
                        playlistcontrol1.plControl1.Height = getRectangle(gg).Height;
                        break;
                    // Playlist decorations and buttons below follow the image-plus-rectangle
                    // pattern, using the same H, P, A, AH and AP suffixes as the control panel.
                    // Repeat and shuffle are the only buttons with Activated variants.
                    case "PlaylistDeco":
                        playlistcontrol1.plControl1.decoImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.decoRect = getRectangle(gg);
                        break;
                    case "PlaylistDeco2":
                        playlistcontrol1.plControl1.deco2Image =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.deco2Rect = getRectangle(gg);
                        break;
                    case "PlaylistSaveStandard":
                        playlistcontrol1.plControl1.saveImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.saveRect = getRectangle(gg);
                        break;
                    case "PlaylistLoadStandard":
                        playlistcontrol1.plControl1.loadImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.loadRect = getRectangle(gg);
                        break;
                    case "PlaylistAddStandard":
                        playlistcontrol1.plControl1.addImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.addRect = getRectangle(gg);
                        break;
                    case "PlaylistRemoveStandard":
                        playlistcontrol1.plControl1.removeImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.removeRect = getRectangle(gg);
                        break;
                    case "PlaylistRepeatStandard":
                        playlistcontrol1.plControl1.repeatImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.repeatRect = getRectangle(gg);
                        break;
                    case "PlaylistShuffleStandard":
                        playlistcontrol1.plControl1.shuffleImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.shuffleRect = getRectangle(gg);
                        break;
                    case "PlaylistRepeatActivated":
                        playlistcontrol1.plControl1.repeatAImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.repeatARect = getRectangle(gg);
                        break;
                    case "PlaylistShuffleActivated":
                        playlistcontrol1.plControl1.shuffleAImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.shuffleARect = getRectangle(gg);
                        break;
                    case "PlaylistRepeatActivatedHover":
                        playlistcontrol1.plControl1.repeatAHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.repeatAHRect = getRectangle(gg);
                        break;
                    case "PlaylistShuffleActivatedHover":
                        playlistcontrol1.plControl1.shuffleAHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.shuffleAHRect = getRectangle(gg);
                        break;
                    case "PlaylistRepeatActivatedPressed":
                        playlistcontrol1.plControl1.repeatAPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.repeatAPRect = getRectangle(gg);
                        break;
                    case "PlaylistShuffleActivatedPressed":
                        playlistcontrol1.plControl1.shuffleAPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.shuffleAPRect = getRectangle(gg);
                        break;
                    case "PlaylistSaveHover":
                        playlistcontrol1.plControl1.saveHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.saveHRect = getRectangle(gg);
                        break;
                    case "PlaylistLoadHover":
                        playlistcontrol1.plControl1.loadHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.loadHRect = getRectangle(gg);
                        break;
                    case "PlaylistAddHover":
                        playlistcontrol1.plControl1.addHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.addHRect = getRectangle(gg);
                        break;
                    case "PlaylistRemoveHover":
                        playlistcontrol1.plControl1.removeHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.removeHRect = getRectangle(gg);
                        break;
                    case "PlaylistRepeatHover":
                        playlistcontrol1.plControl1.repeatHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.repeatHRect = getRectangle(gg);
                        break;
                    case "PlaylistShuffleHover":
                        playlistcontrol1.plControl1.shuffleHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.shuffleHRect = getRectangle(gg);
                        break;
                    case "PlaylistSavePressed":
                        playlistcontrol1.plControl1.savePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.savePRect = getRectangle(gg);
                        break;
                    case "PlaylistLoadPressed":
                        playlistcontrol1.plControl1.loadPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.loadPRect = getRectangle(gg);
                        break;
                    case "PlaylistAddPressed":
                        playlistcontrol1.plControl1.addPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.addPRect = getRectangle(gg);
                        break;
                    case "PlaylistRemovePressed":
                        playlistcontrol1.plControl1.removePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.removePRect = getRectangle(gg);
                        break;
                    case "PlaylistRepeatPressed":
                        playlistcontrol1.plControl1.repeatPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.repeatPRect = getRectangle(gg);
                        break;
                    case "PlaylistShufflePressed":
                        playlistcontrol1.plControl1.shufflePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        playlistcontrol1.plControl1.shufflePRect = getRectangle(gg);
                        break;
                    // The drag dots and the screen splitter are each given an image and a
                    // rectangle on the control panel.
                    case "dragDots":
                        controlPanel.dragImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.dragRect = getRectangle(gg);
                        break;
                    case "ScreenSplitter":
                        controlPanel.sSplitterImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.sSplitterRect = getRectangle(gg);
                        break;
                    // The three text areas build their fonts from the first family in pfc, the
                    // collection the font file was added to at the start. GraphicsUnit.Pixel makes
                    // the sizes 11 and 9 measure in pixels rather than points. The rectangle gives
                    // the area where the text is laid out.
                    case "TrackName":
                        controlPanel.titleFont = new Font(pfc.Families[0], 11, FontStyle.Bold, GraphicsUnit.Pixel);
                        controlPanel.titleRect = getRectangle(gg);
                        break;
                    case "TimePast":
                        controlPanel.timePFont = new Font(pfc.Families[0], 11, FontStyle.Bold, GraphicsUnit.Pixel);
                        controlPanel.timePRect = getRectangle(gg);
                        break;
                    case "TimeRemaining":
                        controlPanel.timeRFont = new Font(pfc.Families[0], 9, FontStyle.Bold, GraphicsUnit.Pixel);
                        controlPanel.timeRRect = getRectangle(gg);
                        break;
                    // The DVD case is an image with a rectangle, while dvdCover only sets a
                    // rectangle. No cover image is loaded from the skin.
                    case "dvdCase":
                        outputWindow.videoInfoPanel.dvdCaseImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoInfoPanel.dvdCaseRect = getRectangle(gg);
                        break;
                    case "dvdCover":
                        outputWindow.videoInfoPanel.dvdCoverRect = getRectangle(gg);
                        break;
                    // The video info text areas are rectangles only.
                    case "VideoNowPlaying":
                        outputWindow.videoInfoPanel.nowPlayingRect = getRectangle(gg);
                        break;
                    case "VideoSummary":
                        outputWindow.videoInfoPanel.summaryRect = getRectangle(gg);
                        break;
                    case "VideoTitle":
                        outputWindow.videoInfoPanel.titleRect = getRectangle(gg);
                        break;
                    case "VideoStats":
                        outputWindow.videoInfoPanel.statsRect = getRectangle(gg);
                        break;
                    // The video info background also fixes the panel height to the rectangle
                    // height.
                    case "videoInfoBackground":
                        outputWindow.videoInfoPanel.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoInfoPanel.backRect = getRectangle(gg);
                        outputWindow.videoInfoPanel.Height = getRectangle(gg).Height;
                        break;
                    // The music info panel mirrors the video info panel: a case image with a
                    // rectangle, a cover rectangle with no image, text rectangles, and a
                    // background that sets the panel height.
                    case "cdCase":
                        outputWindow.musicInfoPanel.albumCaseImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.musicInfoPanel.albumCaseRect = getRectangle(gg);
                        break;
                    case "cdCover":
                        outputWindow.musicInfoPanel.albumCoverRect = getRectangle(gg);
                        break;
                    case "MusicNowPlaying":
                        outputWindow.musicInfoPanel.nowPlayingRect = getRectangle(gg);
                        break;
                    case "MusicArtist":
                        outputWindow.musicInfoPanel.artistRect = getRectangle(gg);
                        break;
                    case "MusicTitle":
                        outputWindow.musicInfoPanel.titleRect = getRectangle(gg);
                        break;
                    case "MusicStats":
                        outputWindow.musicInfoPanel.statsRect = getRectangle(gg);
                        break;
                    case "MusicAlbum":
                        outputWindow.musicInfoPanel.albumRect = getRectangle(gg);
                        break;
                    case "musicInfoBackground":
                        outputWindow.musicInfoPanel.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.musicInfoPanel.backRect = getRectangle(gg);
                        outputWindow.musicInfoPanel.Height = getRectangle(gg).Height;
                        break;
                    // One background entry skins four output-window panels: video properties,
                    // equalizer, subtitles and subtitle sync. Each panel gets the same rectangle
                    // and a height equal to that rectangle's height, and each image comes from its
                    // own FromFile call.
                    case "videoAdjBackground":
                        outputWindow.videoProperties.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.backRect = getRectangle(gg);
                        outputWindow.videoProperties.Height = getRectangle(gg).Height;
                        // The equalizer receives the background twice, as backImage and as the
                        // control's BackgroundImage, from two separate loads.
                        outputWindow.equalizer.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.equalizer.BackgroundImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        outputWindow.equalizer.backRect = getRectangle(gg);
                        outputWindow.equalizer.Height = getRectangle(gg).Height;

                        // subsPanel is treated like the equalizer: it gets backImage and
                        // BackgroundImage, each from its own load.
                        outputWindow.subsPanel.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subsPanel.BackgroundImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        outputWindow.subsPanel.backRect = getRectangle(gg);
                        outputWindow.subsPanel.Height = getRectangle(gg).Height;

                        // subSyncPanel gets backImage but no BackgroundImage.
                        outputWindow.subSyncPanel.backImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        outputWindow.subSyncPanel.backRect = getRectangle(gg);
                        outputWindow.subSyncPanel.Height = getRectangle(gg).Height;
                        break;
                    // Each video property bar pairs a bar image with a rectangle. The handle image
                    // for each bar comes from a separate entry.
                    case "saturationBar":
                        outputWindow.videoProperties.saturationBarImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.saturationBarRect = getRectangle(gg);
                        break;
                    case "saturationHandle":
                        outputWindow.videoProperties.saturationHandleImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.saturationHandleRect = getRectangle(gg);
                        break;
                    case "hueBar":
                        outputWindow.videoProperties.hueBarImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.hueBarRect = getRectangle(gg);
                        break;
                    case "hueHandle":
                        outputWindow.videoProperties.hueHandleImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.hueHandleRect = getRectangle(gg);
                        break;
                    case "contrastBar":
                        outputWindow.videoProperties.contrastBarImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.contrastBarRect = getRectangle(gg);
                        break;
                    // contrastProgress and brightnessProgress fill the contrastHandle and
                    // brightnessHandle fields, so the skin's Progress names map onto handle fields
                    // here.
                    case "contrastProgress":
                        outputWindow.videoProperties.contrastHandleImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.contrastHandleRect = getRectangle(gg);
                        break;
                    case "brightnessBar":
                        outputWindow.videoProperties.brightnessBarImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.brightnessBarRect = getRectangle(gg);
                        break;
                    case "brightnessProgress":
                        outputWindow.videoProperties.brightnessHandleImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.brightnessHandleRect = getRectangle(gg);
                        break;
                    // A close-button entry is shared across the four output-window panels. Each
                    // panel gets its own FromFile load and the same rectangle. The Hover and
                    // Pressed entries repeat this for their own state fields.
                    case "closeButtonStandard":
                        outputWindow.videoProperties.closeImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.closeRect = getRectangle(gg);
                        outputWindow.equalizer.closeImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.equalizer.closeRect = getRectangle(gg);
                        outputWindow.subsPanel.closeImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subsPanel.closeRect = getRectangle(gg);
                        outputWindow.subSyncPanel.closeImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subSyncPanel.closeRect = getRectangle(gg);
                        break;
                    // The Hover case assigns the panels in a different order from the Standard
                    // case. Each assignment is independent, so the order has no effect.
                    case "closeButtonHover":
                        outputWindow.equalizer.closeHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.equalizer.closeHRect = getRectangle(gg);
                        outputWindow.videoProperties.closeHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.closeHRect = getRectangle(gg);
                        outputWindow.subsPanel.closeHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subsPanel.closeHRect = getRectangle(gg);
                        outputWindow.subSyncPanel.closeHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subSyncPanel.closeHRect = getRectangle(gg);
                        break;
                    case "closeButtonPressed":
                        outputWindow.videoProperties.closePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.closePRect = getRectangle(gg);
                        outputWindow.equalizer.closePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.equalizer.closePRect = getRectangle(gg);
                        outputWindow.subsPanel.closePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subsPanel.closePRect = getRectangle(gg);
                        outputWindow.subSyncPanel.closePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.subSyncPanel.closePRect = getRectangle(gg);
                        break;
                    // Back and forward buttons exist only on videoProperties, with Standard, Hover
                    // and Pressed states.
                    case "backButtonStandard":
                        outputWindow.videoProperties.backButtonImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.backButtonRect = getRectangle(gg);
                        break;
                    case "backButtonHover":
                        outputWindow.videoProperties.backButtonHImage = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.backButtonHRect = getRectangle(gg);
                        break;
                    case "backButtonPressed":
                        outputWindow.videoProperties.backButtonPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.backButtonPRect = getRectangle(gg);
                        break;
                    case "forwardButtonStandard":
                        outputWindow.videoProperties.forwardButtonImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.forwardButtonRect = getRectangle(gg);
                        break;
                    case "forwardButtonHover":
                        outputWindow.videoProperties.forwardButtonHImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.forwardButtonHRect = getRectangle(gg);
                        break;
                    case "forwardButtonPressed":
                        outputWindow.videoProperties.forwardButtonPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        outputWindow.videoProperties.forwardButtonPRect = getRectangle(gg);
                        break;
                    // VideoAdj sets the title text rectangle of all four output-window panels to
                    // the same rectangle.
                    case "VideoAdj":
                        outputWindow.videoProperties.titleTextRect = getRectangle(gg);
                        outputWindow.equalizer.titleTextRect = getRectangle(gg);
                        outputWindow.subsPanel.titleTextRect = getRectangle(gg);
                        outputWindow.subSyncPanel.titleTextRect = getRectangle(gg);
                        break;
                    // Each video property label gets only a rectangle.
                    case "Contrast":
                        outputWindow.videoProperties.contrastTextRect = getRectangle(gg);
                        break;
                    case "Brightness":
                        outputWindow.videoProperties.brightnessTextRect = getRectangle(gg);
                        break;
                    case "Hue":
                        outputWindow.videoProperties.hueTextRect = getRectangle(gg);
                        break;
                    case "Saturation":
                        outputWindow.videoProperties.saturationTextRect = getRectangle(gg);
                        break;
                    // The seekbar and volume handles are loaded whole, without cropping, unlike
                    // the backgrounds and progress images.
                    case "SeekbarHandle":
                        controlPanel.seekHandle = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.seekHandleRect = getRectangle(gg);
                        break;
                    case "VolumeHandle":
                        controlPanel.volhandle = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        controlPanel.volumeHandleRect = getRectangle(gg);
                        break;
                    // The subtitle-sync save and sync buttons store only images; no rectangle is
                    // read for them.
                    case "saveStandard":
                        outputWindow.subSyncPanel.saveImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "savePressed":
                        outputWindow.subSyncPanel.savePImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "syncStandard":
                        outputWindow.subSyncPanel.syncImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "syncPressed":
                        outputWindow.subSyncPanel.syncPImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    // Only the playlist's own list gets this background image.
                    case "PlaylistBackground":

                        playlistcontrol1.kantarisList1.BackgroundImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    // Played-item and selected-item images are loaded for three lists: the
                    // playlist, and the lists inside subsPanel and subSyncPanel. Each list gets
                    // its image from its own FromFile call.
                    case "PlayedListItem":

                        playlistcontrol1.kantarisList1.playlistGDI1.playImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        // subsPanel's list receives the played-item image from a separate load of
                        // the same file.
                        outputWindow.subsPanel.kantarisList1.playlistGDI1.playImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        outputWindow.subSyncPanel.kantarisList1.playlistGDI1.playImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "SelectedListItem":

                        playlistcontrol1.kantarisList1.playlistGDI1.selectImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        outputWindow.subsPanel.kantarisList1.playlistGDI1.selectImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);

                        outputWindow.subSyncPanel.kantarisList1.playlistGDI1.selectImage =
                            ImageFast.FromFile(
                                skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;

                    // The plug-in download view's background is a 3x3 grid: BGTop, BGMiddle and
                    // BGBottom rows, each with Left, Middle and Right pieces. Every piece is
                    // loaded whole, with no rectangle.
                    case "BGBottomLeft":
                        pluginsDownLoad.BGBottomLeft = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "BGBottomMiddle":
                        pluginsDownLoad.BGBottomMiddle = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "BGBottomRight":
                        pluginsDownLoad.BGBottomRight = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;

                    // These entries form the top row of the grid.
                    case "BGTopLeft":
                        pluginsDownLoad.BGTopLeft = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "BGTopMiddle":
                        pluginsDownLoad.BGTopMiddle = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "BGTopRight":
                        pluginsDownLoad.BGTopRight = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;



                    // These entries form the middle row; BGMiddleMiddle is the centre piece.
                    case "BGMiddleLeft":
                        pluginsDownLoad.BGMiddleLeft = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "BGMiddleMiddle":
                        pluginsDownLoad.BGMiddleMiddle = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "BGMiddleRight":
                        pluginsDownLoad.BGMiddleRight = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;


                    // These are the item-highlight and default-item images. selectItemMiddle maps
                    // to the field selectBGMid, and defoultItem keeps the same spelling in the
                    // skin and in the field.
                    case "selectItemLeftAndRight":
                        pluginsDownLoad.selectItemLeftAndRight = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "selectItemMiddle":
                        pluginsDownLoad.selectBGMid = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "defoultItem":
                        pluginsDownLoad.defoultItem = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "pictureBorder":
                        pluginsDownLoad.pictureBorder = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    // Install, uninstall and update each have two images: the plain one and a Move
                    // variant.
                    case "installMove":
                        pluginsDownLoad.installMove = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "install":
                        pluginsDownLoad.install = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "uninstallMove":
                        pluginsDownLoad.uninstallMove = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "uninstall":
                        pluginsDownLoad.uninstall = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "updateMove":
                        pluginsDownLoad.updateMove = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "update":
                        pluginsDownLoad.update = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;

                    // The download progress bar uses three background pieces and three fill pieces
                    // (left, middle and right), each read from its own image file.
                    case "progressBarBGLeft":
                        pluginsDownLoad.progressBarBGLeftPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "progressBarBGMiddle":
                        pluginsDownLoad.progressBarBGMiddlePic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "progressBarBGRight":
                        pluginsDownLoad.progressBarBGRightPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;

                    case "progressBarLeft":
                        pluginsDownLoad.progressBarLeftPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "progressBarMiddle":
                        pluginsDownLoad.progressBarMiddlePic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;
                    case "progressBarRight":
                        pluginsDownLoad.progressBarRightPic = ImageFast.FromFile(skinPath + gg.SelectSingleNode("imagepath").InnerText);
                        break;

               }
            }

            // The init calls run after the loop, so each list receives whatever scrollbar images
            // the skin defined, or the 1x1 placeholders for missing ones. This holds wherever
            // those entries appear in the XML.
            playlistcontrol1.kantarisList1.listControl1.init(ScrollbarBackgroundPic, ScrollbarHandlePic, ScrollbarHandleTopPic, ScrollbarHandleBottomPic);
            // The same four Image references are passed to every list.
            outputWindow.subsPanel.kantarisList1.listControl1.init(ScrollbarBackgroundPic, ScrollbarHandlePic, ScrollbarHandleTopPic, ScrollbarHandleBottomPic);
            // subSyncPanel's list is the third to receive those same references.
            outputWindow.subSyncPanel.kantarisList1.listControl1.init(ScrollbarBackgroundPic, ScrollbarHandlePic, ScrollbarHandleTopPic, ScrollbarHandleBottomPic);
        }
    }
}
