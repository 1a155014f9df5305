using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace dfraddapp
{
    /// <summary>
    /// Registry, path and window helpers of the add-app dialog. Each registry call answers false
    /// where the key or value is missing or cannot be reached.
    /// </summary>
    static class Utililty
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        private static RegistryKey GetRootKey(RegistryRoot root)
        {
            return (root == RegistryRoot.HKLM) ? Registry.LocalMachine : Registry.CurrentUser;
        }

        /// <summary>
        /// The names of the key's subkeys, for whichever setting lists them.
        /// </summary>
        public static bool GetSubKeyList(RegistryRoot root, Setting setting, string path, ref List<string> subkeys)
        {
            try
            {
                using (RegistryKey key = GetRootKey(root).OpenSubKey(path))
                {
                    if (key == null)
                    {
                        return false;
                    }
                    subkeys = new List<string>(key.GetSubKeyNames());
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool ReadRegistry(RegistryRoot root, string path, string name, ref string value)
        {
            object data = null;
            if (!ReadRegistry(root, path, name, ref data))
            {
                return false;
            }
            value = data.ToString();
            return true;
        }

        /// <summary>
        /// The value as stored, of whatever kind. A null or empty name is the key's default value.
        /// </summary>
        public static bool ReadRegistry(RegistryRoot root, string path, string name, ref object value)
        {
            try
            {
                using (RegistryKey key = GetRootKey(root).OpenSubKey(path))
                {
                    object data = (key == null) ? null : key.GetValue(name);
                    if (data == null)
                    {
                        return false;
                    }
                    value = data;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stored as the value's own kind: a string, or a DWORD for an int. With create set, a
        /// missing key is made first; otherwise the key must exist.
        /// </summary>
        public static bool WriteRegistry(RegistryRoot root, string path, string name, object value, bool create)
        {
            try
            {
                using (RegistryKey key = create ? GetRootKey(root).CreateSubKey(path) : GetRootKey(root).OpenSubKey(path, true))
                {
                    if (key == null)
                    {
                        return false;
                    }
                    key.SetValue(name, value);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes one value; the key and its other values stay.
        /// </summary>
        public static bool DeleteRegistry(RegistryRoot root, string path, string name)
        {
            try
            {
                using (RegistryKey key = GetRootKey(root).OpenSubKey(path, true))
                {
                    if (key == null || key.GetValue(name) == null)
                    {
                        return false;
                    }
                    key.DeleteValue(name);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The row's application key, or null for None.
        /// </summary>
        public static string GetAppRegistryPath(RowType rowtype)
        {
            switch (rowtype)
            {
                case RowType.Home:
                    return RegPath.rowhomeapppath;
                case RowType.Function:
                    return RegPath.rowfunctionapppath;
                case RowType.WebBrowser:
                    return RegPath.rowwebbrowserapppath;
                case RowType.WebConference:
                    return RegPath.rowwebconferenceapppath;
            }
            return null;
        }

        /// <summary>
        /// The row whose application key has this subkey name; registry names ignore case.
        /// </summary>
        public static RowType GetRowType(string rowname)
        {
            foreach (RowType rowtype in new[] { RowType.Home, RowType.Function, RowType.WebBrowser, RowType.WebConference })
            {
                if (0 == string.Compare(rowname, rowtype.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return rowtype;
                }
            }
            return RowType.None;
        }

        /// <summary>
        /// True where both name the same file: full paths compared without regard to case.
        /// </summary>
        public static bool PathCompare(string path1, string path2)
        {
            try
            {
                return 0 == string.Compare(Path.GetFullPath(path1), Path.GetFullPath(path2), StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsVisible(IntPtr hwnd)
        {
            return IsWindowVisible(hwnd);
        }

        public static bool GetWindowClassName(IntPtr hwnd, ref string classname)
        {
            StringBuilder name = new StringBuilder(256);
            if (0 == GetClassName(hwnd, name, name.Capacity))
            {
                return false;
            }
            classname = name.ToString();
            return true;
        }

        /// <summary>
        /// An executable registered as an out-of-process COM server has an AppID key under its
        /// file name.
        /// </summary>
        public static bool IsCOMServer(string path)
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"AppID\" + Path.GetFileName(path)))
                {
                    return key != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The file's shell icon at the given size, or null where it has none.
        /// </summary>
        public static BitmapImage GetFileIcon(string path, IconSize size)
        {
            try
            {
                using (System.Drawing.Icon associated = System.Drawing.Icon.ExtractAssociatedIcon(path))
                using (System.Drawing.Icon icon = (size == IconSize.Small) ? new System.Drawing.Icon(associated, 16, 16) : new System.Drawing.Icon(associated, 32, 32))
                using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
                {
                    MemoryStream stream = new MemoryStream();
                    bitmap.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
