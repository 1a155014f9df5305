/*
 * Models one configurable row (Home, Function, Web Browser or Web Conference) for a WPF settings
 * view, and loads and saves its settings under per-row keys in the current user's registry.
 * CreateRows builds all four rows and marks the default and quick-access rows from its arguments.
 * It then loads each row through GetDefaultSettings and returns them sorted by their stored Order.
 * Bindings read the display and accessible-name properties built in the constructor.
 * SetCurrentValues writes Show, Order and the default application back, and UpdateAppList
 * refreshes the application list and resets the default application to its first entry.
 */
using System;
using dfraddapp;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections;

namespace SmartKeySettings
{
    /// <summary>
    /// Only Default, SettingImg and DefaultApp raise PropertyChanged; every other setter changes
    /// its field silently, so a bound view won't see those changes until it reads them again.
    /// </summary>
    internal class Row : INotifyPropertyChanged
    {
        #region PROPERTIES

        /// <summary>
        /// Set once in the constructor from a resource string and exposed only through the
        /// read-only AutoChangeApp.
        /// </summary>
        private string autochangeapp;
        private RowType type;
        private string name;
        private bool defaultval;
        private bool show;
        private string application;
        private RowOrder order;
        private bool quickaccess;
        /// <summary>
        /// Chosen per row type in the constructor; RowImage has no setter, so the image never
        /// changes after construction.
        /// </summary>
        private BitmapImage rowimage;
        private string defaultname;
        private string quickaccessname;
        private string autochangeaccessname;
        private string editautochangeaccessname;
        public string AutoChangeApp
        {
            get { return autochangeapp; }
        }
        public RowType Type
        {
            set { type = value; }
            get { return type; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }

        }
        public bool Default
        {
            get { return defaultval; }
            set
            {
                defaultval = value; if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Default"));
                }
            }
        }
        public bool Show
        {
            get { return show; }
            set { show = value; }
        }
        public string Application
        {
            get { return application; }
            set { application = value; }
        }
        public RowOrder Order
        {
            get { return order; }
            set { order = value; }
        }
        public bool QuickAccess
        {
            get { return quickaccess; }
            set { quickaccess = value; }
        }
        /// <summary>
        /// Returns the live list rather than a copy; GetDefaultSettings and UpdateAppList replace
        /// the list object, so a caller holding an earlier reference keeps the old list.
        /// </summary>
        public List<string> AppList
        {
            get { return applicationlist; }
        }
        public BitmapImage RowImage
        {
            get
            {
                return rowimage;
            }
        }
        public string DefaultName
        {
            get
            {
                return defaultname;
            }
            set
            { defaultname = value; }
        }
        public string QuickAccessName
        {
            get
            {
                return quickaccessname;
            }
            set
            { quickaccessname = value; }
        }
        public string AutoChangeAccessName
        {
            get { return autochangeaccessname; }
            set { autochangeaccessname = value; }
        }
        public string EditAutoChangeAccessName
        {
            get { return editautochangeaccessname; }
            set { editautochangeaccessname = value; }
        }
        /// <summary>
        /// Appends the same resource suffix that the constructor puts on the end of DefaultName,
        /// QuickAccessName and AutoChangeAccessName.
        /// </summary>
        public override string ToString()
        {
            return name + Properties.Resources.straccessrow;
        }
        /// <summary>
        /// Each name is followed by one space, so a list of "A" and "B" gives "A B " with a
        /// trailing space, and an empty list gives an empty string.
        /// </summary>
        public string AppListAccessName
        {
            get
            {
                String appnames = "";
                foreach (string name in applicationlist)
                {
                    appnames += name;
                    appnames += " ";
                }
                return appnames;
            }
        }
        public string EditAppTip
        {
            get { return Properties.Resources.streditapptip; }
        }
        public string ShowAccessName
        {
            // Built from the current name on every read, unlike the other accessible names, which
            // are fixed in the constructor.
            get
            {
                return "Show " + name;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private BitmapImage settingimg;

        public BitmapImage SettingImg
        {
            get { return settingimg; }
            set
            {
                settingimg = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SettingImg"));
                }
            }
        }

        private string defaultapp;

        public string DefaultApp
        {
            get { return defaultapp; }
            set
            {
                defaultapp = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DefaultApp"));
                }
            }
        }

        /// <summary>
        /// Starts empty, so AppList and AppListAccessName work before any registry read.
        /// </summary>
        private List<string> applicationlist = new List<string>();
        #endregion

        #region METHODS
        /// <summary>
        /// The name must come from GetRowName before the accessible names are built, because they
        /// all embed it. For WebBrowser the name is "Web Browser", and editautochangeaccessname
        /// becomes the edit-tip resource followed by " for Web Browser".
        /// </summary>
        public Row(RowType rowtype)
        {
            type = rowtype;
            defaultval = false;
            quickaccess = false;
            name = GetRowName();
            defaultname = Properties.Resources.straccessrowdefault + " " + name + Properties.Resources.straccessrow;
            quickaccessname = Properties.Resources.straccessrowquickaccess + " " + name + Properties.Resources.straccessrow;
            autochangeaccessname = Properties.Resources.straccessrowautochange + " " + name + Properties.Resources.straccessrow;
            editautochangeaccessname = (Properties.Resources.streditapptip) + " for " + name;
            autochangeapp = Properties.Resources.strautochangeapp;

            // Each known type gets its icon and its built-in position: Home first, Web Browser
            // second, Web Conference third and Function fourth. GetDefaultSettings may later
            // replace that order with the stored value. The default branch sets only an icon and
            // leaves order at the enum's zero value.
            switch (rowtype)
            {
                case RowType.Home:
                    rowimage = new BitmapImage(new Uri("/dfrcfg;component/Assets/windows.png", UriKind.Relative));
                    order = RowOrder.FIRST;
                    break;
                case RowType.Function:
                    rowimage = new BitmapImage(new Uri("/dfrcfg;component/Assets/legacy.png", UriKind.Relative));
                    order = RowOrder.FOURTH;
                    break;
                case RowType.WebBrowser:
                    rowimage = new BitmapImage(new Uri("/dfrcfg;component/Assets/webbrowser.png", UriKind.Relative));
                    order = RowOrder.SECOND;
                    break;
                case RowType.WebConference:
                    rowimage = new BitmapImage(new Uri("/dfrcfg;component/Assets/webconference.png", UriKind.Relative));
                    order = RowOrder.THIRD;
                    break;
                default:
                    rowimage = new BitmapImage(new Uri("/dfrcfg;component/Assets/windows.png", UriKind.Relative));
                    break;
            }
        }

        /// <summary>
        /// Reads the type field, so it must run after the constructor has assigned it; an unknown
        /// type falls back to "Home".
        /// </summary>
        private string GetRowName()
        {
            string rowname = "Home";

            switch (type)
            {
                case RowType.Home:
                    rowname = "Home";
                    break;
                case RowType.Function:
                    rowname = "Function";
                    break;
                case RowType.WebBrowser:
                    rowname = "Web Browser";
                    break;
                case RowType.WebConference:
                    rowname = "Web Conference";
                    break;
                default:
                    break;
            }
            return rowname;
        }
        /// <summary>
        /// Subkeys under this path form the row's application list, and its value with a null name
        /// holds the default application. An unknown type gets the bare fallback "Windows".
        /// </summary>
        private string GetAppRegistryPath()
        {
            string path = "Windows";

            switch (type)
            {
                case RowType.Home:
                    path = @"Software\Evritra\SmartKey\Application\Row\Home";
                    break;
                case RowType.Function:
                    path = @"Software\Evritra\SmartKey\Application\Row\Function";
                    break;
                case RowType.WebBrowser:
                    path = @"Software\Evritra\SmartKey\Application\Row\WebBrowser";
                    break;
                case RowType.WebConference:
                    path = @"Software\Evritra\SmartKey\Application\Row\WebConference";
                    break;
                default:
                    break;
            }
            return path;
        }
        /// <summary>
        /// This key holds the row's Show and Order values; GetAppRegistryPath gives the matching
        /// application branch for the same type.
        /// </summary>
        private string GetRegistryPath()
        {
            string path = "Windows";

            switch (type)
            {
                case RowType.Home:
                    path = @"Software\Evritra\SmartKey\Row\Home";
                    break;
                case RowType.Function:
                    path = @"Software\Evritra\SmartKey\Row\Function";
                    break;
                case RowType.WebBrowser:
                    path = @"Software\Evritra\SmartKey\Row\WebBrowser";
                    break;
                case RowType.WebConference:
                    path = @"Software\Evritra\SmartKey\Row\WebConference";
                    break;
                default:
                    break;
            }
            return path;
        }
        /// <summary>
        /// A value overwrites its field only when its read succeeds, so a missing registry value
        /// keeps the constructor's result: the built-in order, show false, an empty list and a null
        /// default app. Show is stored as an integer, and any nonzero value means true. Order is
        /// stored as the enum's integer value.
        /// </summary>
        public void GetDefaultSettings()
        {
            int order_val = 0;
            string registrypath = GetRegistryPath();
            string applistpath = GetAppRegistryPath();
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "Order", ref order_val))
                order = (RowOrder)(order_val);
            int showrow_val = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "Show", ref showrow_val))
                show = Convert.ToBoolean(showrow_val);
            List<string> appsubkeys = new List<string>();
            if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, applistpath, ref appsubkeys))
                applicationlist = appsubkeys;
            string currentapp = "";
            // Uses the same null value name that SetCurrentValues and UpdateAppList write the
            // default application to.
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, applistpath, null, ref currentapp))
                defaultapp = currentapp; //default app
        }
        /// <summary>
        /// Attempts all three writes even after one fails, and returns false if any of them failed.
        /// Bools become 1 or 0 and Order its integer value, the same forms GetDefaultSettings reads
        /// back. The application list itself is not written here.
        /// </summary>
        public bool SetCurrentValues()
        {
            bool retval = true;
            string registrypath = GetRegistryPath();
            string applistpath = GetAppRegistryPath();
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, applistpath, null, defaultapp))
                retval = false;
            int show_val = Convert.ToInt32(show);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "Show", show_val))
                retval = false;
            int order_val = Convert.ToInt32(order);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "Order", order_val))
                retval = false;
            return retval;

        }
        /// <summary>
        /// Re-reads the application subkeys, then writes the first one as the default application,
        /// or an empty string when there are none. It reads that value back into DefaultApp so
        /// bound views get a change notification. The local defaultapp hides the field, which
        /// changes only through that property assignment. Any exception is swallowed, leaving
        /// whatever state had been reached.
        /// </summary>
        public void UpdateAppList()
        {
            try
            {
                String applistpath = GetAppRegistryPath();
                List<string> appsubkeys = new List<string>();
                if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, applistpath, ref appsubkeys))
                {
                    applicationlist.Clear();
                    applicationlist = appsubkeys;
                }
                string defaultapp = "";
                if (appsubkeys.Count() > 0)
                    defaultapp = appsubkeys[0];
                if (Utililty.WriteRegistry(RegistryRoot.HKCU, applistpath, null, defaultapp))
                {
                    string appvalue = "";
                    if (Utililty.ReadRegistry(RegistryRoot.HKCU, applistpath, null, ref appvalue))
                        this.DefaultApp = appvalue;
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region STATIC METHODS
        /// <summary>
        /// An argument that is not one of the four known types makes Home the default or
        /// quick-access row. Rows are loaded from the registry before sorting, because the sort
        /// uses the stored Order. Any exception is swallowed, and the method returns whatever rows
        /// had been added so far, possibly none.
        /// </summary>
        public static ObservableCollection<Row> CreateRows(RowType defaultrowtype, RowType quickaccessrowtype)
        {
            ObservableCollection<Row> rowlist = new ObservableCollection<Row>();

            try
            {
                Row homerow = new Row(RowType.Home);
                Row functionrow = new Row(RowType.Function);
                Row webbrowserrow = new Row(RowType.WebBrowser);
                Row webconferencerow = new Row(RowType.WebConference);

                switch (defaultrowtype)
                {
                    case RowType.Home:
                        homerow.Default = true;
                        break;
                    case RowType.Function:
                        functionrow.Default = true;
                        break;
                    case RowType.WebBrowser:
                        webbrowserrow.Default = true;
                        break;
                    case RowType.WebConference:
                        webconferencerow.Default = true;
                        break;
                    default:
                        homerow.Default = true;
                        break;
                }
                switch (quickaccessrowtype)
                {
                    case RowType.Home:
                        homerow.QuickAccess = true;
                        break;
                    case RowType.Function:
                        functionrow.QuickAccess = true;
                        break;
                    case RowType.WebBrowser:
                        webbrowserrow.QuickAccess = true;
                        break;
                    case RowType.WebConference:
                        webconferencerow.QuickAccess = true;
                        break;
                    default:
                        homerow.QuickAccess = true;
                        break;
                }
                homerow.GetDefaultSettings();
                functionrow.GetDefaultSettings();
                webbrowserrow.GetDefaultSettings();
                webconferencerow.GetDefaultSettings();

                // SortedList keys on Order, then on the row type, so that two rows sharing an
                // Order are both kept and the keys stay unique.
                SortedList rowsortedlist = new SortedList();
                // The value stored is only the row type; the loop below maps it back to the
                // matching row object. When two rows read the same Order, the tuple comparison
                // falls through to RowType, so their relative position follows RowType's declared
                // values.
                rowsortedlist.Add(Tuple.Create(homerow.Order, homerow.Type), homerow.Type);
                rowsortedlist.Add(Tuple.Create(functionrow.Order, functionrow.Type), functionrow.Type);
                rowsortedlist.Add(Tuple.Create(webbrowserrow.Order, webbrowserrow.Type), webbrowserrow.Type);
                rowsortedlist.Add(Tuple.Create(webconferencerow.Order, webconferencerow.Type), webconferencerow.Type);

                for (int i = 0; i < rowsortedlist.Count; i++)
                {//will retrieve values in order
                    RowType rowtype = (RowType)rowsortedlist.GetByIndex(i);
                    switch (rowtype)
                    {
                        case RowType.Home:
                            rowlist.Add(homerow);
                            break;
                        case RowType.Function:
                            rowlist.Add(functionrow);
                            break;
                        case RowType.WebBrowser:
                            rowlist.Add(webbrowserrow);
                            break;
                        case RowType.WebConference:
                            rowlist.Add(webconferencerow);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception)
            {

            }
            return rowlist;
        }

        /// <summary>
        /// CreateRows does not call this, so SettingImg stays null until a caller invokes it. In
        /// high-contrast mode an opaque black control color ("#FF000000") selects the white gear,
        /// and any other color selects the black gear. Assigning through SettingImg raises
        /// PropertyChanged, so a bound image refreshes.
        /// </summary>
        public void SetRowImages()
        {
            if (SystemParameters.HighContrast)
            {
                if (SystemColors.ControlColor.ToString() == "#FF000000")
                    SettingImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/gear_icon_HC_white.png", UriKind.Relative));
                else
                    SettingImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/gear_icon_HC_black.png", UriKind.Relative));
            }
            else
            {
                SettingImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/gear_icon.png", UriKind.Relative));
            }

        }
        #endregion
    }
}
