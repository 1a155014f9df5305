/*
 * Declares the shared enums for registry roots, application kinds, icon sizes, cloud services, key
 * mappings, Windows versions, setting groups, row order and row types. It also declares RegPath,
 * which holds registry value names and key paths relative to a registry root. MainWindow and
 * ModeApp use RowType to pick a mode and use the RegPath names to read and write each app's entry.
 * For each row, the app-list path constant and the app path constant hold the same string.
 */
namespace dfraddapp
{
    // enums
    public enum RegistryRoot { HKLM, HKCU };  // Registry Root

    public enum ApplicationType { Desktop, Metro, UIAccess, MetroNoUri };

    public enum IconSize { Large, Small };
    public enum CloudAppType { Reach, DropBox, SkyDrive, HighTail, None};

    public enum KeyMap { Home, End, CapsLock, Insert};

    public enum WindowsVer { Win7, Win8, Win8_1 }

    public enum Setting
    {
        Row,
        Cloud,
        Voice,
        Camera,
        CameraSetting,
        CameraNoSuppApp,
        CameraPrivateMode,
        None
    };

    public enum RowOrder
    {
        FIRST,
        SECOND,
        THIRD,
        FOURTH
    };

    /// <summary>
    /// None means no valid mode was given, and MainWindow closes itself when the command line
    /// leaves the mode at None.
    /// </summary>
    public enum RowType
    {
        Home,
        Function,
        WebBrowser,
        WebConference,
        None
    };

    static class RegPath
    {

        public const string apppathname = "AppPath";
        public const string appwndtitle = "WindowTitle";

        public const string rowdefaultpath = @"Software\Evritra\SmartKey\Row";
        public const string rowdefaultname = "";

        public const string rowhomeapplistpath = @"Software\Evritra\SmartKey\Application\Row\Home";
        public const string rowhomeapppath = @"Software\Evritra\SmartKey\Application\Row\Home";

        public const string rowfunctionapplistpath = @"Software\Evritra\SmartKey\Application\Row\Function";
        public const string rowfunctionapppath = @"Software\Evritra\SmartKey\Application\Row\Function";

        public const string rowwebbrowserapplistpath = @"Software\Evritra\SmartKey\Application\Row\WebBrowser";
        public const string rowwebbrowserapppath = @"Software\Evritra\SmartKey\Application\Row\WebBrowser";

        public const string rowwebconferenceapplistpath = @"Software\Evritra\SmartKey\Application\Row\WebConference";
        public const string rowwebconferenceapppath = @"Software\Evritra\SmartKey\Application\Row\WebConference";

        public const string rowappname = null;
        public const string rowapplistpath = @"Software\Evritra\SmartKey\Application\Row";
    };
}
