/*
 * Shows and edits the list of applications assigned to one row mode, which is taken from the first
 * command-line argument. The constructor localizes labels, then InitGUI parses the mode, loads
 * that row's saved apps from HKCU through ModeApp.CreateModeApps(RowType) and binds them to the
 * list. With no valid mode the window closes and modeapps stays null, so the rest of setup is
 * skipped. AddApp and the delete button only change the bound collection, and nothing reaches the
 * registry until Apply clears the row's AppPath values and rewrites one entry per listed app.
 * SetWindowColors keeps brushes, close icons and each app's delete icon in step with the
 * high-contrast setting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using APP_PROPERTIES = dfraddapp.Properties.Resources;

namespace dfraddapp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // properties
        private RowType rowtype;
        /// <summary>
        /// Bound as the list's ItemsSource, so adding or removing items updates the view; it stays
        /// null when no valid mode was given, which is why SetWindowColors must not run in that
        /// case.
        /// </summary>
        private ObservableCollection<ModeApp> modeapps;

        public MainWindow()
        {
            InitializeComponent();

            // Starting at None means a missing or unknown argument leaves the mode unset, and both
            // InitGUI and the check below rely on that.
            rowtype = RowType.None;

            LocalizeStrings();

            InitGUI();
            // InitGUI has closed the window when no mode was given, so nothing more is set up.
            if (rowtype == RowType.None)
            {
                return;
            }

            // Re-applies the colors whenever a user preference, such as the high-contrast theme,
            // changes while the window is open.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            // Runs after InitGUI because it walks modeapps to refresh every delete icon.
            SetWindowColors();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook can only be added here, once the native window handle exists; earlier in
            // the constructor there is no HwndSource yet.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        // windows message process
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // On the add-app message the window is brought to the front, and handled is set so the
            // message is not processed further.
            if (msg == APInvoke.WM_SMART_KEY_ADDAPP)
            {
                //if our Window came in front, Window become top most
                bool topmost = Topmost;
                // Setting Topmost to true and straight back lifts the window above others without
                // leaving it permanently topmost.
                Topmost = true;
                Topmost = topmost;

                Activate();
                handled = true;
            }

            return IntPtr.Zero;
        }

        private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            SetWindowColors();
        }

        private void SetWindowColors()
        {
            if (SystemParameters.HighContrast)
            {
                Resources["RowEditStartColor"] = SystemColors.WindowColor;
                Resources["RowEditStopColor"] = SystemColors.WindowColor;
                Resources["ListBackgroundColor"] = SystemColors.WindowBrush;

                // An opaque black control color marks a dark high-contrast theme, which gets a
                // white title, a black background and the black-theme hover image.
                if (SystemColors.ControlColor.ToString() == "#FF000000")
                {
                    //sets title to white
                    this.lbltitle.Foreground = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFF");

                    //sets background to black
                    this.stkMain.Background = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#000000");

                    //set border to white
                    this.bdrMain.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFF");


                    //close icon images for black high contrast
                    Resources["CloseImg"] = new BitmapImage(new Uri("/dfraddapp;component/Assets/Desktop_UX_Common_Export_Close_UP.png", UriKind.Relative));
                    Resources["CloseImgHover"] = new BitmapImage(new Uri("/dfraddapp;component/Assets/Desktop_UX_Common_Export_Close_OVER_black.png", UriKind.Relative));
                }
                else  //other high contrast themes
                {
                    //sets title to black
                    this.lbltitle.Foreground = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#000000");

                    //sets background to white
                    this.stkMain.Background = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFF");

                    //sets border back to black
                    this.bdrMain.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#000000");

                    //close icon images for light high contrast
                    Resources["CloseImg"] = new BitmapImage(new Uri("/dfraddapp;component/Assets/Desktop_UX_Common_Export_Close_UP.png", UriKind.Relative));
                    Resources["CloseImgHover"] = new BitmapImage(new Uri("/dfraddapp;component/Assets/Desktop_UX_Common_Export_Close_OVER_white.png", UriKind.Relative));
                }
            }
            else
            {
                // Outside high contrast the fixed gradient and list colors are restored, so
                // turning the theme off undoes the branch above.
                Resources["RowEditStartColor"] = (Color)ColorConverter.ConvertFromString("#4D4D4D");
                Resources["RowEditStopColor"] = (Color)ColorConverter.ConvertFromString("#000000");
                Resources["ListBackgroundColor"] = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#EAEAEA");

                // the window title and description will return to default color if not in high contrast
                this.lbltitle.Foreground = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFF");
                this.stkMain.Background = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFF");
                this.bdrMain.BorderBrush = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#000000");

                //return to nonHC icons state
                Resources["CloseImg"] = new BitmapImage(new Uri("/dfraddapp;component/Assets/Desktop_UX_Common_Export_Close_UP.png", UriKind.Relative));
                Resources["CloseImgHover"] = new BitmapImage(new Uri("/dfraddapp;component/Assets/Desktop_UX_Common_Export_Close_OVER.png", UriKind.Relative));
            }

            // imgX holds the image object itself rather than a resource reference, so it is
            // reassigned after the resources are replaced; the mouse enter and leave handlers read
            // these same two resources.
            this.imgX.Source = (BitmapImage)Resources["CloseImg"];

            //sets delete image for added apps
            foreach (ModeApp app in modeapps)
            {
                app.SetModeAppImages();
            }
        }

        private void InitGUI()
        {
            // get arguments from command line
            string[] args = Environment.GetCommandLineArgs();
            // Element 0 of GetCommandLineArgs is the program itself, so the mode is element 1; for
            // example, a command line ending in "/WebBrowser" gives RowType.WebBrowser. Matching
            // is exact and case-sensitive, so "/home" falls to the default and the window closes,
            // and any later arguments are ignored.
            int nargc = (args != null) ? args.Count() : 0;

            // parse the mode to display
            if (nargc > 1)
            {
                switch (args[1])
                {
                    case "/Home":
                        {
                            rowtype = RowType.Home;
                        }
                        break;
                    case "/Function":
                        {
                            rowtype = RowType.Function;
                        }
                        break;
                    case "/WebBrowser":
                        {
                            rowtype = RowType.WebBrowser;
                        }
                        break;
                    case "/WebConference":
                        {
                            rowtype = RowType.WebConference;
                        }
                        break;
                    default:
                        {
                            rowtype = RowType.None;
                        }
                        break;
                }
            }

            // If no mode specified on command line, close and build nothing.
            if (rowtype == RowType.None)
            {
                // Returning here skips binding and the owner lookup, so modeapps stays null.
                Close();
                return;
            }

            // enum mode type
            modeapps = ModeApp.CreateModeApps(rowtype);

            // mapping to list view
            lstApps.ItemsSource = modeapps;
            lbltitle.Text = GetTitleString();
            lbldesc.Text = GetTitleDescription();


            // The getownerwindow api can not get owner window correctly when synchronized
            // so get the process handle here instead of calling getownerwindow api.

            //When opened from WindowManager, GetOwnerWindow can get the handle
            // of the dfrcfg main window. Check the handle's process and see whether it is dfrcfg.

            Process[] dfrcfgs = Process.GetProcessesByName("dfrcfg");

            // Only the first process with that name is used, and making its main window the owner
            // keeps this window above it; with no such process the window has no owner.
            if ((dfrcfgs.Count() > 0))
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                wih.Owner = dfrcfgs[0].MainWindowHandle;
            }
        }

        // close window
        private void btnX_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //if mouse over the X, change close image to hover over close image
        private void imgX_MouseEnter(object sender, MouseEventArgs e)
        {
            imgX.Source = (BitmapImage)Resources["CloseImgHover"];
        }

        //if mouse leaves X, return to normal close icon
        private void imgX_MouseLeave(object sender, MouseEventArgs e)
        {
            imgX.Source = (BitmapImage)Resources["CloseImg"];
        }

        // add program for mode
        private void btnaddprogram_Click(object sender, RoutedEventArgs e)
        {
            OpenApp openapp = new OpenApp();
            openapp.Owner = this;
            // Owner is set before ShowDialog, which blocks until the dialog closes.
            openapp.ShowDialog();
        }

        /// <summary>
        /// Adds an app to the bound list unless one with the same AppName is already listed. The
        /// comparison is exact and case-sensitive, so "Editor" and "editor" would both stay.
        /// Nothing is written to the registry until Apply.
        /// </summary>
        public void AddApp(ModeApp addapp)
        {
            bool bappexist = false;

            foreach (ModeApp app in modeapps)
            {
                if (addapp.AppName == app.AppName) // if the app already been added, dont's display it
                {
                    bappexist = true;
                    break;
                }
            }

            if (!bappexist)
            {
                // Images are set before the app is added so the new row appears with the delete
                // icon for the current theme.
                addapp.SetModeAppImages();
                modeapps.Add(addapp);
            }
        }

        // delete program for mode
        private void btndelete_Click(object sender, RoutedEventArgs e)
        {
            Button btndeleteapp = (Button)sender;
            // The clicked button is matched to its app through its automation name, which must
            // equal that app's ButtonAccessName, "Delete " followed by the app name.
            string systemdeletebtnname = (string)btndeleteapp.GetValue(System.Windows.Automation.AutomationProperties.NameProperty);

            foreach (ModeApp app in modeapps)
            {
                if (app.ButtonAccessName == systemdeletebtnname)
                {
                    modeapps.Remove(app);
                    // Leaving the loop right after Remove is required, since changing the
                    // collection while foreach walks it throws InvalidOperationException.
                    break;
                }
            }
        }

        // apply changing app
        private void btnautochangeapply_Click(object sender, RoutedEventArgs e)
        {
            // Flushing first clears the AppPath value of every app now saved for this row, so apps
            // removed from the list lose their entry. It also means RemoveDuplicateValues, which
            // scans every row including this one, finds no path in this row and only asks about
            // other rows. The return values of both steps are ignored.
            FlushCurrentAppRegistry();

            foreach (ModeApp app in modeapps)
            {
                UpdateRegistry(app);
            }
            e.Handled = true;
        }


        //get the title string depending on row
        public string GetTitleString()
        {
            // Starts from the common title and appends ": " and the mode name; for RowType.None
            // the common title is returned alone.
            string titlestring = APP_PROPERTIES.strautochangeapp;

            switch (rowtype)
            {
                case RowType.Function:
                    {
                        titlestring = titlestring + ": " + APP_PROPERTIES.strfunctionmode;
                    }
                    break;
                case RowType.Home:
                    {
                        titlestring = titlestring + ": " + APP_PROPERTIES.strhomemode;
                    }
                    break;
                case RowType.WebBrowser:
                    {
                        titlestring = titlestring + ": " + APP_PROPERTIES.strwebbrowsermode;
                    }
                    break;
                case RowType.WebConference:
                    {
                        titlestring = titlestring + ": " + APP_PROPERTIES.strwebconfmode;
                    }
                    break;
            }

            return titlestring;
        }

        //sets the description depending on the row button
        public string GetTitleDescription()
        {
            // Stays null for RowType.None, which leaves the description label empty.
            string titledesc = null;

            switch (rowtype)
            {
                case RowType.Function:
                    {
                        titledesc = APP_PROPERTIES.strautochangefunctiondesc;
                    }
                    break;
                case RowType.Home:
                    {
                        titledesc = APP_PROPERTIES.strautochangehomedesc;
                    }
                    break;
                case RowType.WebBrowser:
                    {
                        titledesc = APP_PROPERTIES.strautochangewebbrowserdesc;
                    }
                    break;
                case RowType.WebConference:
                    {
                        titledesc = APP_PROPERTIES.strautochangewebconfdesc;
                    }
                    break;
            }

            return titledesc;
        }

        //get message depending on row
        private string GetMessageString(RowType type)
        {
            // Each string is used as a format string with the app name at {0}; any other row type
            // yields null.
            switch (type)
            {
                case RowType.Function:
                    {
                        return APP_PROPERTIES.strautochangefunctionalert;
                    }
                case RowType.Home:
                    {
                        return APP_PROPERTIES.strautochangehomealert;
                    }
                case RowType.WebBrowser:
                    {
                        return APP_PROPERTIES.strautochangewebbrowseralert;
                    }
                case RowType.WebConference:
                    {
                        return APP_PROPERTIES.strautochangewebconfalert;
                    }
            }

            return null;
        }

        /// <summary>
        /// Searches every row's saved apps for one whose AppPath matches apppath and, when apptitle
        /// is given, whose WindowTitle matches it ignoring case. At the first match the user is
        /// asked whether to move the app, and on Yes the old entry's AppPath value is deleted.
        /// Returns false for an empty path, true when nothing matches, and otherwise the outcome of
        /// the prompt and the delete. Example: adding a path already saved under Home while editing
        /// Function shows the Home message, and answering No returns false, so UpdateRegistry
        /// writes nothing.
        /// </summary>
        private bool RemoveDuplicateValues(string apppath, string apptitle, string appname)
        {
            bool result = false;
            bool shouldRemove = false;
            bool bisWindowTitle = false;

            if (string.IsNullOrEmpty(apppath))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(apptitle))
            {
                bisWindowTitle = true;
            }

            List<string> applist = new List<string>();

            // Subkeys of the common application key are the row names, and each row's subkeys are
            // its saved apps.
            if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.None, RegPath.rowapplistpath, ref applist))
            {
                foreach (string rowstr in applist)
                {
                    string keyname = RegPath.rowapplistpath + "\\" + rowstr;
                    List<string> subkeylist = new List<string>();

                    if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, keyname, ref subkeylist))
                    {
                        foreach (string subrowstr in subkeylist)
                        {
                            bool bsuccess = false;
                            string subkeypath = keyname + "\\" + subrowstr;
                            string szvalue = null;

                            bsuccess = Utililty.ReadRegistry(RegistryRoot.HKCU, subkeypath, RegPath.apppathname, ref szvalue);

                            // Each && step short-circuits, so a failed read or a different path
                            // leaves bsuccess false and skips the title check, the prompt and the
                            // delete for this entry.
                            bsuccess = bsuccess && Utililty.PathCompare(szvalue, apppath);

                            // if appwindowstitle has been filled out
                            if (bisWindowTitle)
                            {
                                string szwndtitle = null;
                                bsuccess = bsuccess && Utililty.ReadRegistry(RegistryRoot.HKCU, subkeypath, RegPath.appwndtitle, ref szwndtitle);
                                bsuccess = bsuccess && (0 == String.Compare(szwndtitle, apptitle, true));
                            }

                            if (bsuccess)
                            {
                                shouldRemove = true;

                                // Notify current app is configured for another mode
                                // APP_NAME has already been configured for [mode], do you want
                                // to use it for [currentmode] instead?

                                string message;

                                string Msg_APP_Name = APP_PROPERTIES.strproductname;

                                // The message names the row where the app was found, not the row
                                // being edited, by mapping that row's key name to a RowType.
                                RowType type = Utililty.GetRowType(rowstr);
                                message = GetMessageString(type);  // strings depending on row

                                string szMessage = string.Format(message, appname);

                                MessageBoxHelper.PrepToCenterMessageBoxOnForm(this);
                                // Answering No turns bsuccess false, which skips the delete below
                                // and makes the method return false.
                                bsuccess = bsuccess && (MessageBoxResult.Yes == MessageBox.Show(szMessage, Msg_APP_Name, MessageBoxButton.YesNo));
                            }

                            // Only the AppPath value name is passed for deletion, so the app's
                            // subkey and any WindowTitle value are left in place.
                            bsuccess = bsuccess && Utililty.DeleteRegistry(RegistryRoot.HKCU, subkeypath, RegPath.apppathname);

                            // Only the first match is handled; both loops stop once one is found.
                            if (shouldRemove)
                            {
                                result = bsuccess;
                                break;
                            }
                        }
                    }

                    if (shouldRemove)
                    {
                        break;
                    }
                }
            }
            // No match at all counts as success, so the caller goes on to write the new entry.
            return shouldRemove ? result : true;
        }

        private bool FlushCurrentAppRegistry()
        {
            bool result = false;

            // Works on the row this window edits, and returns true if at least one app's AppPath
            // value was read and deleted, or false if the key is missing or none was.
            string applistpath = Utililty.GetAppRegistryPath(this.rowtype);
            List<string> applist = new List<string>();

            if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, applistpath, ref applist))
            {
                foreach (string str in applist)
                {
                    string keyname = applistpath + "\\" + str;
                    string szAppPath = null;

                    if (Utililty.ReadRegistry(RegistryRoot.HKCU, keyname, RegPath.apppathname, ref szAppPath) && Utililty.DeleteRegistry(RegistryRoot.HKCU, keyname, RegPath.apppathname))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        private bool UpdateRegistry(ModeApp app)
        {
            bool bsuccess = true;

            // The app name becomes the subkey name under the row's application key.
            string appkeypath = Utililty.GetAppRegistryPath(this.rowtype) + "\\" + app.AppName;

            // An app without a path writes nothing and still counts as success.
            if (!string.IsNullOrEmpty(app.AppPath))
            {
                // If the user keeps the app in its other row, or the old value cannot be deleted,
                // this app is not written.
                bsuccess = RemoveDuplicateValues(app.AppPath, app.AppTitle, app.AppName);

                if (bsuccess)
                {
                    if (!Utililty.WriteRegistry(RegistryRoot.HKCU, appkeypath, RegPath.apppathname, app.AppPath, true))
                    {
                        bsuccess = false;
                    }
                    // A window title is written only when present, as it is for apps named by
                    // their window.
                    if (!string.IsNullOrEmpty(app.AppTitle))
                    {
                        if (!Utililty.WriteRegistry(RegistryRoot.HKCU, appkeypath, RegPath.appwndtitle, app.AppTitle, true))
                        {
                            bsuccess = false;
                        }
                    }
                }
            }
            return bsuccess;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, so the state is checked first;
            // this lets the window be moved by dragging it.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void HyperLink_MouseEnter(object sender, MouseEventArgs e)
        {
            // The underline shows only while the pointer is over the link and is removed on leave.
            Hyperlink link = (Hyperlink)sender;
            link.TextDecorations = System.Windows.TextDecorations.Underline; // hyperlink text decoration is underline

        }

        private void HyperLink_MouseLeave(object sender, MouseEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            link.TextDecorations = null; // hyperlink text decoration is none

        }

        // apply localized strings to each xaml
        private void LocalizeStrings()
        {
            this.lbladdprogram.Text = APP_PROPERTIES.straddprogram;
            this.lblautochangeapply.Text = APP_PROPERTIES.strapply;
            this.lblautochangeapplyclose.Text = APP_PROPERTIES.strclose;
        }
    }
}
