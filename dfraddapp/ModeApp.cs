/*
 * Describes one application in a row's list: its name, path, optional window title, icon and
 * theme-dependent delete image. CreateModeApps() builds the choices from running processes that
 * have a visible main window, while CreateModeApps(RowType) rebuilds a row's saved entries from
 * registry subkeys. Only DeleteImg raises PropertyChanged, so later changes to the other
 * properties do not refresh an item that is already bound. SetModeAppImages and
 * GetUnknownMetroAppIcon pick images by the same high-contrast test that MainWindow uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using APP_PROPERTIES = dfraddapp.Properties.Resources;

namespace dfraddapp
{
    // mode app property
    public class ModeApp : INotifyPropertyChanged
    {
        /// <summary>
        /// Compared with AppName ignoring case, so a process with this name is left out of the
        /// running-app list.
        /// </summary>
        private const string dfrcfgappname = "dfrcfg";
        /// <summary>
        /// Windows Store apps show their windows under this class name, so a match marks the
        /// process as such an app.
        /// </summary>
        private const string metroclassname = "Windows.UI.Core.CoreWindow";

        // properties
        private BitmapImage appicon;
        private string appname;
        private string apppath;
        private string apptitle;
        private PropertyChangedEventHandler propertychanged; // property changed handlers
        private BitmapImage deleteimg;

        public BitmapImage AppIcon
        {
            get
            {
                return appicon;
            }
            set
            {
                appicon = value;
            }
        }

        public string AppName
        {
            get
            {
                return appname;
            }
            set
            {
                appname = value;
            }
        }

        public string AppPath
        {
            get
            {
                return apppath;
            }
            set
            {
                apppath = value;
            }
        }

        public string AppTitle
        {
            get
            {
                return apptitle;
            }
            set
            {
                apptitle = value;
            }
        }

        /// <summary>
        /// MainWindow's delete handler matches a button's automation name against this value; a
        /// null name gives just "Delete ".
        /// </summary>
        public string ButtonAccessName
        {
            get
            {
                return "Delete " + appname;
            }
        }

        public string AppDeleteName
        {
            get
            {
                return APP_PROPERTIES.strdelete;
            }
        }

        /// <summary>
        /// Add and remove swap the handler field with CompareExchange in a loop. Each pass combines
        /// or removes against the delegate last read, and retries if another thread changed the
        /// field in the meantime, so concurrent subscriptions are not lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = propertychanged;
                PropertyChangedEventHandler comparehandler;

                do
                {
                    comparehandler = handler;
                    PropertyChangedEventHandler combinedhandler = (PropertyChangedEventHandler)Delegate.Combine(comparehandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertychanged, combinedhandler, comparehandler);

                } while (handler != comparehandler);
            }

            remove
            {
                PropertyChangedEventHandler handler = propertychanged;
                PropertyChangedEventHandler comparehandler;

                do
                {
                    comparehandler = handler;
                    PropertyChangedEventHandler remaininghandler = (PropertyChangedEventHandler)Delegate.Remove(comparehandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref propertychanged, remaininghandler, comparehandler);

                } while (handler != comparehandler);
            }
        }

        public BitmapImage DeleteImg
        {
            get
            {
                return deleteimg;
            }
            set
            {
                deleteimg = value;

                if (propertychanged != null)
                {
                    // Raising the event with this property name lets the bound delete image
                    // refresh when the theme changes.
                    propertychanged(this, new PropertyChangedEventArgs("DeleteImg"));
                }
            }
        }

        // convert modeapp property's appname to string
        public override string ToString()
        {
            // Controls that show the item as plain text display its AppName.
            return this.AppName;
        }

        public ModeApp()
        {
            apptitle = null;
            apppath = null;
            appname = null;
            appicon = null;
        }

        //sets delete img
        public void SetModeAppImages()
        {
            // A dark high-contrast theme, detected by an opaque black control color, gets the
            // white icon, and other high-contrast themes get the black one.
            if (SystemParameters.HighContrast)
            {
                //if black
                if (SystemColors.ControlColor.ToString() == "#FF000000")
                {
                    DeleteImg = new BitmapImage(new Uri("/dfraddapp;component/Assets/delete_icon_HC_white.png", UriKind.Relative));
                }
                else
                {
                    DeleteImg = new BitmapImage(new Uri("/dfraddapp;component/Assets/delete_icon_HC_black.png", UriKind.Relative));
                }
            }
            else // if not high contrast
            {
                DeleteImg = new BitmapImage(new Uri("/dfraddapp;component/Assets/delete_icon.png", UriKind.Relative));
            }
        }


        /// <summary>
        /// Store apps get this placeholder icon instead of a file icon, chosen by the same theme
        /// test as the delete image.
        /// </summary>
        public static BitmapImage GetUnknownMetroAppIcon()
        {
            BitmapImage icon = null;
            //check to see if HC
            if (SystemParameters.HighContrast)
            {
                //if black it will appear white, else return image for black
                if (SystemColors.ControlColor.ToString() == "#FF000000")
                {
                    icon = new BitmapImage(new Uri("/dfraddapp;component/Assets/Unknow_metro_app_large_HiC_white.png", UriKind.Relative));
                }
                else
                {
                    icon = new BitmapImage(new Uri("/dfraddapp;component/Assets/Unknow_metro_app_large_HiC_black.png", UriKind.Relative));
                }
            }
            else //not high contrast
            {
                icon = new BitmapImage(new Uri("/dfraddapp;component/Assets/Unknow_metro_app_large.png", UriKind.Relative));
            }

            return icon;
        }

        // append mode app to list by system running process
        public static ObservableCollection<ModeApp> CreateModeApps()
        {

            ObservableCollection<ModeApp> modeapps = new ObservableCollection<ModeApp>();

            // retrieves all running processes
            Process[] procs = Process.GetProcesses();

            foreach (Process process in procs) // get the visible, running programs
            {

                // If process is not a graphical program(window not present), hide it.
                if (string.IsNullOrEmpty(process.MainWindowTitle))
                {
                    continue;
                }

                // find visible pgms and create modeapp
                IntPtr mainwindowhandle = process.MainWindowHandle;

                if (Utililty.IsVisible(mainwindowhandle)) // check if we pass windows handle of process and see if it's visible
                {
                    ModeApp modeapp = new ModeApp();

                    // Reading MainModule can throw for processes this one may not inspect, and the
                    // empty catch drops such a process and moves on.
                    try
                    {
                        modeapp.AppPath = process.MainModule.FileName; // sets applications path
                        bool bismetroapp = false;
                        string classname = null;

                        bismetroapp = Utililty.GetWindowClassName(process.MainWindowHandle, ref classname);
                        bismetroapp = bismetroapp && !String.IsNullOrEmpty(classname);
                        bismetroapp = bismetroapp && (0 == String.Compare(classname, metroclassname, true, CultureInfo.InvariantCulture));

                        // decide on what name to use
                        if ((bismetroapp) || process.MainModule.FileVersionInfo.FileDescription == null || Utililty.IsCOMServer(modeapp.AppPath)) //note: Skype doesn't have a description
                        {
                            modeapp.AppName = process.MainWindowTitle;
                            modeapp.AppTitle = process.MainWindowTitle;
                        }
                        else
                        {
                            modeapp.AppName = process.MainModule.FileVersionInfo.FileDescription;
                        }

                        // get icon
                        if (bismetroapp)
                        {
                            modeapp.AppIcon = GetUnknownMetroAppIcon();
                        }
                        else
                        {
                            BitmapImage fileicon = Utililty.GetFileIcon(modeapp.AppPath, IconSize.Large);

                            // A path with no extractable icon falls back to the bundled default
                            // icon.
                            if (fileicon != null)
                            {
                                modeapp.AppIcon = fileicon;
                            }
                            else
                            {
                                modeapp.AppIcon = new BitmapImage(new Uri("/dfraddapp;component/Assets/defaulticon.png", UriKind.Relative));
                            }
                        }

                        // append to list if current program is not self
                        bool bisvalid = false;
                        Process curproc = null;

                        // The entry is dropped if it has neither a name nor a path, is this
                        // program's own executable, or is named dfrcfg.
                        bisvalid = (!string.IsNullOrEmpty(modeapp.AppName) || !string.IsNullOrEmpty(modeapp.AppPath));
                        bisvalid = bisvalid && (null != (curproc = Process.GetCurrentProcess()));
                        bisvalid = bisvalid && (modeapp.AppPath != curproc.MainModule.FileName);
                        bisvalid = bisvalid && (0 != String.Compare(modeapp.AppName, dfrcfgappname, true, CultureInfo.InvariantCulture));

                        // Names are compared exactly, so the first process with a given name wins;
                        // two windows of one program with the same description give one entry.
                        foreach (ModeApp app in modeapps)
                        {
                            if (app.AppName == modeapp.AppName)
                            {
                                bisvalid = false;
                                break;
                            }
                        }

                        if (bisvalid)
                        {
                            modeapps.Add(modeapp);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // The list keeps only names and paths, so every process handle is released here.
            foreach (Process process in procs)
            {
                process.Dispose();
            }
            return modeapps;
        }

        // get mode app from registry
        public static ObservableCollection<ModeApp> CreateModeApps(RowType rowtype)
        {

            ObservableCollection<ModeApp> modeapps = new ObservableCollection<ModeApp>();

            // find any subkey of the row's application key
            List<string> applist = new List<string>();
            // Each subkey under the row's application key is one saved app, and its name becomes
            // AppName.
            string applistpath = Utililty.GetAppRegistryPath(rowtype);

            // get all sub key with app information

            if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, applistpath, ref applist))
            {
                foreach (string appstr in applist)
                {
                    ModeApp modeapp = new ModeApp();
                    modeapp.AppName = appstr;

                    string keyname = applistpath + "\\" + appstr;
                    string stringvalue = null;

                    // A missing value leaves AppPath or AppTitle null, yet the entry is still
                    // listed; an app whose AppPath was cleared appears with a null path, which
                    // UpdateRegistry then skips.
                    if (Utililty.ReadRegistry(RegistryRoot.HKCU, keyname, RegPath.apppathname, ref stringvalue))
                    {
                        modeapp.AppPath = stringvalue;
                    }

                    string strtmpvalue = null;
                    if (Utililty.ReadRegistry(RegistryRoot.HKCU, keyname, RegPath.appwndtitle, ref strtmpvalue))
                    {
                        modeapp.AppTitle = strtmpvalue;
                    }

                    // No icon is loaded for saved entries, so AppIcon stays null.
                    modeapps.Add(modeapp);
                }
            }
            return modeapps;
        }
    }
}
