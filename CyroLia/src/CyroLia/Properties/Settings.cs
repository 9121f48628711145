/*
 * Holds the program's user-scoped settings on the standard ApplicationSettingsBase, which finds
 * each setting by the name of its property and keeps it in user.config. Each property reads and
 * writes through the base indexer under a string that must match the property's own name, unboxing
 * to the property's type. The Default property hands out one shared, synchronized instance, so
 * every reader and writer sees the same values. Defaults come from the attribute text, converted
 * to the property's type when user.config holds no value. Before each save, the constructor's
 * handler rewrites every value so that defaults are stored as well.
 */
namespace CyroLia.Properties {
    /// <summary>
    /// User settings, kept in user.config. Hot keys hold the Keys value, modifiers included, as the
    /// int that handleKeys compares with (int)e.KeyData.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        /// <summary>
        /// Created once, when the class is first used; Synchronized wraps it so that calls from
        /// several threads take turns on the one instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        // Mono writes a setting that still has its default value as an empty value, which reads
        // back as nothing (no colour, no key) at the next start: each is set to itself first.
        public Settings() {
            // SettingsSaving is raised by Save before anything is written, so the values
            // reassigned here are the ones that reach user.config.
            SettingsSaving += delegate {
                // Properties lists every setting declared below; reading this[name] yields the
                // stored value or else the attribute's default, and writing it back makes it an
                // assigned value instead of one left at its default.
                foreach (global::System.Configuration.SettingsProperty property in Properties)
                    this[property.Name] = this[property.Name];
            };
        }

        /// <summary>
        /// Static and shared: a change made through Default shows at once wherever Default is read,
        /// but stays in memory until Save.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// 32 is Keys.Space with no modifier; since modifiers count, Shift+Space (65536 + 32 =
        /// 65568) does not match it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32")]
        public int KeyPlayPause {
            get {
                return ((int)(this["KeyPlayPause"]));
            }
            set {
                this["KeyPlayPause"] = value;
            }
        }

        /// <summary>
        /// 83 is Keys.S; the hot keys are not checked against one another here, so two settings may
        /// be given the same value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("83")]
        public int KeyStop {
            get {
                return ((int)(this["KeyStop"]));
            }
            set {
                this["KeyStop"] = value;
            }
        }

        /// <summary>
        /// 33 is Keys.PageUp; KeyNext below defaults to 34, Keys.PageDown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("33")]
        public int KeyPrevious {
            get {
                return ((int)(this["KeyPrevious"]));
            }
            set {
                this["KeyPrevious"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("34")]
        public int KeyNext {
            get {
                return ((int)(this["KeyNext"]));
            }
            set {
                this["KeyNext"] = value;
            }
        }

        /// <summary>
        /// 70 is Keys.F alone, while KeyPlayFolder's 131142 is Control+F: 131072 (Keys.Control)
        /// plus 70, so the two ints differ.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("70")]
        public int KeyFullscreen {
            get {
                return ((int)(this["KeyFullscreen"]));
            }
            set {
                this["KeyFullscreen"] = value;
            }
        }

        /// <summary>
        /// 73 is Keys.I, and KeyPlaylist's 76 below is Keys.L.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("73")]
        public int KeyInfo {
            get {
                return ((int)(this["KeyInfo"]));
            }
            set {
                this["KeyInfo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("76")]
        public int KeyPlaylist {
            get {
                return ((int)(this["KeyPlaylist"]));
            }
            set {
                this["KeyPlaylist"] = value;
            }
        }

        /// <summary>
        /// 38 and KeyVolumeDown's 40 are Keys.Up and Keys.Down; KeyFastForward and KeyRewind below
        /// take 39 and 37, Keys.Right and Keys.Left.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("38")]
        public int KeyVolumeUp {
            get {
                return ((int)(this["KeyVolumeUp"]));
            }
            set {
                this["KeyVolumeUp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int KeyVolumeDown {
            get {
                return ((int)(this["KeyVolumeDown"]));
            }
            set {
                this["KeyVolumeDown"] = value;
            }
        }

        /// <summary>
        /// 65, 86, 82 and 67 are Keys.A, V, R and C, for cycling audio, subtitles, aspect and crop.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int KeyCycleAudio {
            get {
                return ((int)(this["KeyCycleAudio"]));
            }
            set {
                this["KeyCycleAudio"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("86")]
        public int KeyCycleSubtitles {
            get {
                return ((int)(this["KeyCycleSubtitles"]));
            }
            set {
                this["KeyCycleSubtitles"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("82")]
        public int KeyCycleAspect {
            get {
                return ((int)(this["KeyCycleAspect"]));
            }
            set {
                this["KeyCycleAspect"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("67")]
        public int KeyCycleCrop {
            get {
                return ((int)(this["KeyCycleCrop"]));
            }
            set {
                this["KeyCycleCrop"] = value;
            }
        }

        /// <summary>
        /// 131151 is Keys.Control (131072) plus Keys.O (79), so the O key alone does not match.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131151")]
        public int KeyPlayFile {
            get {
                return ((int)(this["KeyPlayFile"]));
            }
            set {
                this["KeyPlayFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131142")]
        public int KeyPlayFolder {
            get {
                return ((int)(this["KeyPlayFolder"]));
            }
            set {
                this["KeyPlayFolder"] = value;
            }
        }

        /// <summary>
        /// 131140 is Control plus Keys.D (68); KeyPlayCD's 131139 is Control plus Keys.C (67),
        /// which differs from KeyCycleCrop's plain 67 only by the modifier bit.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131140")]
        public int KeyPlayDVD {
            get {
                return ((int)(this["KeyPlayDVD"]));
            }
            set {
                this["KeyPlayDVD"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131139")]
        public int KeyPlayCD {
            get {
                return ((int)(this["KeyPlayCD"]));
            }
            set {
                this["KeyPlayCD"] = value;
            }
        }

        /// <summary>
        /// 131157 is Control plus Keys.U (85).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131157")]
        public int KeyPlayWeb {
            get {
                return ((int)(this["KeyPlayWeb"]));
            }
            set {
                this["KeyPlayWeb"] = value;
            }
        }

        /// <summary>
        /// 104, 98, 100 and 102 are Keys.NumPad8, NumPad2, NumPad4 and NumPad6, laid out on the
        /// number pad as up, down, left and right.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("104")]
        public int KeyDVDup {
            get {
                return ((int)(this["KeyDVDup"]));
            }
            set {
                this["KeyDVDup"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("98")]
        public int KeyDVDdown {
            get {
                return ((int)(this["KeyDVDdown"]));
            }
            set {
                this["KeyDVDdown"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int KeyDVDleft {
            get {
                return ((int)(this["KeyDVDleft"]));
            }
            set {
                this["KeyDVDleft"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("102")]
        public int KeyDVDright {
            get {
                return ((int)(this["KeyDVDright"]));
            }
            set {
                this["KeyDVDright"] = value;
            }
        }

        /// <summary>
        /// 13 is Keys.Enter, the same value as Keys.Return.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("13")]
        public int KeyDVDactivate {
            get {
                return ((int)(this["KeyDVDactivate"]));
            }
            set {
                this["KeyDVDactivate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("39")]
        public int KeyFastForward {
            get {
                return ((int)(this["KeyFastForward"]));
            }
            set {
                this["KeyFastForward"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("37")]
        public int KeyRewind {
            get {
                return ((int)(this["KeyRewind"]));
            }
            set {
                this["KeyRewind"] = value;
            }
        }

        /// <summary>
        /// 131153 is Control plus Keys.Q (81).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131153")]
        public int KeyQuit {
            get {
                return ((int)(this["KeyQuit"]));
            }
            set {
                this["KeyQuit"] = value;
            }
        }

        /// <summary>
        /// The text is read as X, Y, Width, Height: a 720 by 536 rectangle whose top-left corner is
        /// at (200, 100).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200, 100, 720, 536")]
        public global::System.Drawing.Rectangle WRect {
            get {
                return ((global::System.Drawing.Rectangle)(this["WRect"]));
            }
            set {
                this["WRect"] = value;
            }
        }

        /// <summary>
        /// The default is the enum member's name, converted with the enum's type converter rather
        /// than given as a number.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.Forms.FormWindowState WState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["WState"]));
            }
            set {
                this["WState"] = value;
            }
        }

        /// <summary>
        /// Kept apart from WState, since FormWindowState has only Normal, Minimized and Maximized.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WFull {
            get {
                return ((bool)(this["WFull"]));
            }
            set {
                this["WFull"] = value;
            }
        }

        /// <summary>
        /// Reads True in any user.config that has not stored this setting, which includes a fresh
        /// file in the folder that a new AssemblyVersion names.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeSettings {
            get {
                return ((bool)(this["UpgradeSettings"]));
            }
            set {
                this["UpgradeSettings"] = value;
            }
        }

        /// <summary>
        /// Like every bool here, the default text is converted by the Boolean converter, which
        /// takes True and False in any letter case.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool OpenInSameWindow {
            get {
                return ((bool)(this["OpenInSameWindow"]));
            }
            set {
                this["OpenInSameWindow"] = value;
            }
        }

        /// <summary>
        /// FontConverter reads the text as family, size in points and style; 20.25pt is 27 pixels
        /// at 96 dots per inch (20.25 × 96 / 72).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Arial, 20.25pt, style=Bold")]
        public global::System.Drawing.Font SubtitleFont {
            get {
                return ((global::System.Drawing.Font)(this["SubtitleFont"]));
            }
            set {
                this["SubtitleFont"] = value;
            }
        }

        /// <summary>
        /// Known colour names, converted by ColorConverter; text, border and shadow colours are
        /// three separate settings that can be changed apart from one another.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        public global::System.Drawing.Color SubtitleTextColor {
            get {
                return ((global::System.Drawing.Color)(this["SubtitleTextColor"]));
            }
            set {
                this["SubtitleTextColor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color SubtitleBorderColor {
            get {
                return ((global::System.Drawing.Color)(this["SubtitleBorderColor"]));
            }
            set {
                this["SubtitleBorderColor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color SubtitleShadowColor {
            get {
                return ((global::System.Drawing.Color)(this["SubtitleShadowColor"]));
            }
            set {
                this["SubtitleShadowColor"] = value;
            }
        }

        /// <summary>
        /// A plain int with no range given here; zero or a negative value is stored just as it is
        /// set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int SubtitleBorderThickness {
            get {
                return ((int)(this["SubtitleBorderThickness"]));
            }
            set {
                this["SubtitleBorderThickness"] = value;
            }
        }

        /// <summary>
        /// SubtitleShadowX and SubtitleShadowY default to 3 each, an offset of equal size along
        /// both axes.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int SubtitleShadowX {
            get {
                return ((int)(this["SubtitleShadowX"]));
            }
            set {
                this["SubtitleShadowX"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int SubtitleShadowY {
            get {
                return ((int)(this["SubtitleShadowY"]));
            }
            set {
                this["SubtitleShadowY"] = value;
            }
        }
    }
}
