using System;
using dfraddapp;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;

namespace SmartKeySettings
{
    /// <summary>
    /// Registry, path and system helpers of the settings program. The registry calls are the
    /// add-app dialog's, so both programs read and write the same values the same way: a null or
    /// empty name is the key's default value, and a write creates the key.
    /// </summary>
    static class Utililty
    {
        public const string helpfile = "dfrcfg.chm";
        /// <summary>
        /// Release value of the .NET Framework 4.8 setup; later versions have higher values.
        /// </summary>
        private const int dotnet48release = 528040;

        /// <summary>
        /// The folder of dfrcfg.exe, where dfraddapp.exe and the help file lie.
        /// </summary>
        public static string GetPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// The help subfolder of the UI language, such as en-US.
        /// </summary>
        public static string GetCurrentUILanguage()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        public static bool ReadRegistry(RegistryRoot root, string path, string name, ref string value)
        {
            return dfraddapp.Utililty.ReadRegistry(root, path, name, ref value);
        }

        /// <summary>
        /// Only a DWORD value is read as a number.
        /// </summary>
        public static bool ReadRegistry(RegistryRoot root, string path, string name, ref int value)
        {
            object data = null;
            if (!dfraddapp.Utililty.ReadRegistry(root, path, name, ref data) || !(data is int))
            {
                return false;
            }
            value = (int)data;
            return true;
        }

        public static bool WriteRegistry(RegistryRoot root, string path, string name, string value)
        {
            return dfraddapp.Utililty.WriteRegistry(root, path, name, value, true);
        }

        public static bool WriteRegistry(RegistryRoot root, string path, string name, int value)
        {
            return dfraddapp.Utililty.WriteRegistry(root, path, name, value, true);
        }

        public static bool GetSubKeyList(RegistryRoot root, Setting setting, string path, ref List<string> subkeys)
        {
            return dfraddapp.Utililty.GetSubKeyList(root, setting, path, ref subkeys);
        }

        /// <summary>
        /// The row a stored name stands for, None for an unknown name; the inverse of
        /// ConvertToString.
        /// </summary>
        public static RowType ConvertToRowType(string rowname)
        {
            return dfraddapp.Utililty.GetRowType(rowname);
        }

        public static string ConvertToString(RowType rowtype)
        {
            return rowtype.ToString();
        }

        /// <summary>
        /// The switch with which dfraddapp.exe opens on that row, such as /Home.
        /// </summary>
        public static string GetAddAppParameter(RowType rowtype)
        {
            return "/" + ConvertToString(rowtype);
        }

        /// <summary>
        /// Starts the program registered for the app under the setting's application key, such
        /// as Application\Cloud\&lt;appname&gt; AppPath. False where it is not registered or does
        /// not start.
        /// </summary>
        public static bool LaunchApplication(string appname, Setting setting)
        {
            string apppath = null;
            string keyname = @"Software\Evritra\SmartKey\Application\" + setting + "\\" + appname;
            return ReadRegistry(RegistryRoot.HKCU, keyname, RegPath.apppathname, ref apppath) && LaunchProcess(apppath, null);
        }

        /// <summary>
        /// Starts a program; false where it does not start, a missing path included.
        /// </summary>
        public static bool LaunchProcess(string path, string arguments)
        {
            try
            {
                Process.Start(path, arguments);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True while a screen besides the built-in one is attached.
        /// </summary>
        public static bool GetMonitorConnected()
        {
            return System.Windows.Forms.Screen.AllScreens.Length > 1;
        }

        /// <summary>
        /// The primary screen's work area, in device-independent units.
        /// </summary>
        public static Rect GetWorkingArea()
        {
            return SystemParameters.WorkArea;
        }

        public static bool Is64BitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// True where the .NET Framework 4.8 that the program targets, or a later one, is set up.
        /// </summary>
        public static bool IsDotNetVersionInstalled()
        {
            int release = 0;
            return ReadRegistry(RegistryRoot.HKLM, @"Software\Microsoft\NET Framework Setup\NDP\v4\Full", "Release", ref release) && release >= dotnet48release;
        }
    }
}
