/*
 * Runs the settings window for a keyboard's rows and related features: cloud app, voice, camera
 * gestures, camera settings and accessibility. The constructor shows a splash window while it
 * builds the controls, localizes their text and loads each settings object. It then sizes the
 * window to the screen and applies either the high-contrast or the normal theme. A command-line
 * switch picks the starting tab and which one-time message to show, and a feature the settings
 * report as hidden sends the window to the Row tab instead. The Apply buttons copy control state
 * back into the settings objects, and hyperlinks either open help topics or ask the settings
 * objects to start outside apps. A separate helper process edits per-row app lists, and the window
 * stays locked until that process exits.
 */
using System;
using dfraddapp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows.Automation;
using Microsoft.Win32;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Linq;

namespace SmartKeySettings
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// rowwindowtype starts at Basic, the enum's first member, which matches the XAML where the
        /// advanced pane starts hidden.
        /// </summary>
        private enum ROW_WINDOW_TYPE { Basic, Advanced };
        /// <summary>
        /// Records which row pane is visible, basic or advanced. btnrowapply_Click reads the
        /// checkboxes of this pane only, so it must stay in step with the stkrowbasic and
        /// stkrowadvanced visibility.
        /// </summary>
        ROW_WINDOW_TYPE rowwindowtype;
        /// <summary>
        /// Created in InitGUI and attached to the basic list view only. The advanced list shares
        /// the same rows collection, so it shows whatever order the drag leaves behind.
        /// </summary>
        ListViewDragDropManager<Row> dragMgr = null;

        /// <summary>
        /// One collection is the ItemsSource of both row list views. Its order at Apply time
        /// becomes each row's RowOrder, and it is also walked to look up rows by accessibility
        /// name.
        /// </summary>
        ObservableCollection<Row> rows;
        /// <summary>
        /// Built from cloudsettings in InitGUI and bound to lstCloud. It is empty when the settings
        /// return no apps, which InitGUI handles with a separate message layout.
        /// </summary>
        ObservableCollection<CloudApp> cloudapps;
        /// <summary>
        /// Captured in the constructor on the thread that created the window. appinstance_Exited
        /// uses it because Process.Exited is raised off the UI thread.
        /// </summary>
        Dispatcher dispatcher = null;
        /// <summary>Raised when a property on this object has a new value.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Bound image for the slider-style checkboxes whose DataContext is this window. The setter
        /// raises PropertyChanged so a theme change repaints them, and it skips the event when
        /// nothing has subscribed.
        /// </summary>
        public BitmapImage SliderOnImg
        {
            get { return slideronimg; }
            set
            {
                slideronimg = value;
                if (null != PropertyChanged)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("SliderOnImg"));
                }
            }
        }
        /// <summary>
        /// Same pattern as SliderOnImg, for the unchecked state.
        /// </summary>
        public BitmapImage SliderOffImg
        {
            get { return slideroffimg; }
            set
            {
                slideroffimg = value;
                if (null != PropertyChanged)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("SliderOffImg"));
                }
            }
        }
        /// <summary>
        /// InitGUI writes these backing fields directly, so no change notification is raised there.
        /// The constructor then calls SetWindowColors, which goes through the properties and does
        /// notify the bindings.
        /// </summary>
        private BitmapImage slideronimg;
        private BitmapImage slideroffimg;
        const String lenovosupport = " http://support.vendor.example";
        /// <summary>
        /// Used with minheight as the window's minimum size whenever SupportLowDPI does not fall
        /// back to the work-area size.
        /// </summary>
        const int minwidth = 1024;
        const int minheight = 608;
        /// <summary>
        /// minscreenheight is below minheight. Screens more than 600 high keep the 608 minimum window
        /// height, and screens 600 high or shorter make the window take the work-area height.
        /// </summary>
        const int minscreenheight = 600;
        /// <summary>
        /// True while the add-app helper process is running. OnKeyDown swallows every key during
        /// that time, and IsHitTestVisible is false for the same span.
        /// </summary>
        private bool isaddappsshown = false;



        /// <summary>
        /// A single About instance is reused by every About button click and closed in OnClosing.
        /// The splash screen creates its own separate instance.
        /// </summary>
        private About about = new About();
        /// <summary>
        /// Each settings object below is filled by its GetDefaultSettings call in InitGUI before
        /// any of its properties are read. The Apply handlers write changes back through
        /// SetCurrentValues.
        /// </summary>
        private RowSettings rowsettings = new RowSettings();
        private CloudSettings cloudsettings = new CloudSettings();
        private VoiceCommands voicecommands = new VoiceCommands();
        private CameraGesture cameragesture = new CameraGesture();
        private CameraSettings camerasettings = new CameraSettings();
        private Accessibility accessibility = new Accessibility();
        /// <summary>
        /// Set by InitGUI from the first command-line argument. InitGUI uses it to decide which
        /// one-time message to show, and SetWindowColors uses it to pick the camera alert image.
        /// </summary>
        private Setting launchoption = Setting.None;
        /// <summary>
        /// One Process object is reused for every launch of the add-app helper. Its StartInfo is
        /// overwritten before each Start.
        /// </summary>
        private Process appinstance = new Process();

        /// <summary>
        /// Order matters. ShowSplashScreen runs InitializeComponent and InitGUI, so the controls
        /// and rows exist before SupportLowDPI touches scrlvwrmain and before SetWindowColors walks
        /// rows.
        /// </summary>
        public MainWindow()
        {
            ShowSplashScreen();
            // Taken after the window is built, on the same thread, so Invoke calls from
            // appinstance_Exited land on the UI thread.
            dispatcher = Dispatcher.CurrentDispatcher;
            // Both system events rerun the matching setup. A resolution change resizes the window,
            // and a preference change such as turning high contrast on or off rebuilds the colours
            // and images.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            SupportLowDPI();
            SetWindowColors();
        }

        /// <summary>
        /// Raised for any user-preference category. Every call redoes the full theme, including the
        /// row images.
        /// </summary>
        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            SetWindowColors();
        }

        /// <summary>
        /// Recomputes the maximum, minimum and sizing mode against the new work area and screen
        /// size.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SupportLowDPI();
        }

        private void btnX_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Closes the shared About window together with the main window before normal closing goes
        /// on.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            about.Close();
            base.OnClosing(e);
        }

        /// <summary>
        /// The HWND exists only from this point on, so this is the earliest place where FromVisual
        /// returns an HwndSource to hook.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        /// <summary>
        /// Watches the message loop for APInvoke.WM_SMART_KEY and brings this window to the front
        /// when it arrives. Every other message passes through untouched, because handled stays
        /// false.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == APInvoke.WM_SMART_KEY)
            {
                // A minimized window is restored first, otherwise Activate would leave it on the
                // taskbar.
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                }
                // Setting Topmost to true and then back to its old value raises the window above
                // the others without leaving it pinned on top.
                bool top = this.Topmost;
                this.Topmost = true;
                this.Topmost = top;
                this.Activate();
                // Marks the custom message as handled so it goes no further. The zero return value
                // is the result for that message.
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Owner is set on every click so the About window stays above the main window and is
        /// minimized along with it.
        /// </summary>
        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            about.Owner = this;
            about.Show();
        }

        /// <summary>
        /// Switches between the basic and advanced row panes. The dynamic-mode checkbox exists in
        /// both panes, so its state is copied into the pane being shown.
        /// </summary>
        private void btnrowSettings_Click(object sender, RoutedEventArgs e)
        {
            if (rowwindowtype == ROW_WINDOW_TYPE.Basic)
            {
                stkrowbasic.Visibility = Visibility.Hidden;
                stkrowadvanced.Visibility = Visibility.Visible;
                // Without this copy, a change made in the basic pane would be lost, because Apply
                // reads the advanced checkbox while that pane is showing.
                rowadvdynamicmodecheck.IsChecked = rowdynamicmodecheck.IsChecked;
                rowwindowtype = ROW_WINDOW_TYPE.Advanced;
            }
            else
            {
                stkrowadvanced.Visibility = Visibility.Hidden;
                stkrowbasic.Visibility = Visibility.Visible;
                rowdynamicmodecheck.IsChecked = rowadvdynamicmodecheck.IsChecked;
                rowwindowtype = ROW_WINDOW_TYPE.Basic;
            }
        }

        /// <summary>
        /// Fills every tab from its settings object and picks the starting tab. It also decides
        /// which tabs, panels and messages are visible. It runs inside ShowSplashScreen, right
        /// after InitializeComponent and LocalizeStrings, so it can overwrite text that
        /// LocalizeStrings set.
        /// </summary>
        private void InitGUI()
        {
            // Starts in the basic pane, matching the initial value of rowwindowtype.
            this.stkrowadvanced.Visibility = Visibility.Hidden;
            this.stkrowbasic.Visibility = Visibility.Visible;

            rowsettings.GetDefaultSettings();
            // Both dynamic-mode checkboxes start from the same stored value, so switching panes
            // before any edit shows no mismatch.
            this.rowdynamicmodecheck.IsChecked = rowsettings.DynamicMode;
            this.rowadvdynamicmodecheck.IsChecked = rowsettings.DynamicMode;
            this.rowadvlayflatmodecheck.IsChecked = rowsettings.LayFlatMode;
            this.rowadvxloptmodecheck.IsChecked = rowsettings.XLOptMode;

            // Builds the row list from the stored default row and quick-access row. The same
            // instance goes to both list views, so an edit in either one changes the shared Row
            // objects.
            rows = SmartKeySettings.Row.CreateRows(rowsettings.DefaultRow, rowsettings.QuickAccess);
            this.rowbasiclistview.ItemsSource = rows;
            this.rowadvancelistview.ItemsSource = rows;

            // The drag manager takes the basic list in its constructor, and ListView is then set
            // again to the same list.
            dragMgr = new ListViewDragDropManager<Row>(rowbasiclistview);
            dragMgr.ShowDragAdorner = true;
            dragMgr.ListView = rowbasiclistview;
            dragMgr.DragAdornerOpacity = 0.7;
            // DragEnter always reports a Move effect. The Drop handler does nothing itself, so the
            // drag manager is what changes the order.
            rowbasiclistview.DragEnter += new DragEventHandler(OnListViewDragEnter);
            rowbasiclistview.Drop += new DragEventHandler(OnListViewDrop);

            // These checkboxes bind against this window, which is how they reach SliderOnImg and
            // SliderOffImg.
            rowdynamicmodecheck.DataContext = this;
            rowadvlayflatmodecheck.DataContext = this;
            rowadvdynamicmodecheck.DataContext = this;
            rowadvxloptmodecheck.DataContext = this;
            // Sets the normal slider images before any theme is known. SetWindowColors replaces
            // them through the notifying properties right after InitGUI returns.
            slideronimg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_on.png", UriKind.Relative));
            slideroffimg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_off.png", UriKind.Relative));

            // The XL option row is shown only when the stored settings report it as supported.
            // btnrowapply_Click applies the same test before writing XLOptMode.
            if (rowsettings.XLOptModeSupported)
            {
                this.stkxloptmode.Visibility = Visibility.Visible;
            }
            else
            {
                this.stkxloptmode.Visibility = Visibility.Hidden;
            }
           
            // Element 0 of GetCommandLineArgs is the program itself, so only element 1, the first
            // real argument, is examined, and any further ones are ignored. With no argument, or
            // an unknown one, the tab stays at Row and launchoption stays at Setting.None.
            String[] paras = Environment.GetCommandLineArgs();
            MainTabIndex tabindex = MainTabIndex.Row;
            int cnt = paras.Count();
            if (cnt > 1)
            {
                switch (paras[1])
                {
                    // /row selects the Row tab but also sets launchoption. That value is not one
                    // of the values the later message checks look for.
                    case "/row":
                        tabindex = MainTabIndex.Row;
                        launchoption = Setting.Row;
                        break;
                    case "/cloud":
                        tabindex = MainTabIndex.Cloud;
                        launchoption = Setting.Cloud;
                        break;
                    case "/voice":
                        tabindex = MainTabIndex.Voice;
                        launchoption = Setting.Voice;
                        break;
                    case "/camera":
                        tabindex = MainTabIndex.CameraGesture;
                        launchoption = Setting.Camera;
                        break;
                    case "/camerasettings":
                        tabindex = MainTabIndex.CameraSetting;
                        launchoption = Setting.CameraSetting;
                        break;
                    // /advanced opens the Row tab on the advanced pane. It performs the same steps
                    // as btnrowSettings_Click and leaves launchoption at None.
                    case "/advanced":
                        tabindex = MainTabIndex.Row;
                        stkrowbasic.Visibility = Visibility.Hidden;
                        stkrowadvanced.Visibility = Visibility.Visible;
                        rowadvdynamicmodecheck.IsChecked = rowdynamicmodecheck.IsChecked;
                        rowwindowtype = ROW_WINDOW_TYPE.Advanced;
                        break;
                    // The next two switches open the gesture tab and set a launch option that
                    // makes the block below show a specific camera message.
                    case "/camera_nosupportedapp":
                        tabindex = MainTabIndex.CameraGesture;
                        launchoption = Setting.CameraNoSuppApp;
                        break;
                    case "/camera_privatemode":
                        tabindex = MainTabIndex.CameraGesture;
                        launchoption = Setting.CameraPrivateMode;
                        break;
                }
            }

            // The camera gesture tab is loaded first. If it is hidden, a launch that asked for it
            // falls back to the Row tab. For example, /camera with Hide true ends on
            // MainTabIndex.Row.
            cameragesture.GetDefaultSettings();
            if (cameragesture.Hide)
            {
                Camera.Visibility = Visibility.Hidden;
                if (MainTabIndex.CameraGesture == tabindex)
                {
                    tabindex = MainTabIndex.Row;
                }
            }
            else
            {
                // Selects the first entry of the gesture combo box so that one gesture panel is
                // chosen from the start.
                cmbCamGesture.SelectedIndex = 0;
                // The general camera message appears only when launched with /camera and while
                // ShowMessage is set. The flag is then cleared and SetMessageValue is called, so
                // it is not shown again on this path.
                if (cameragesture.ShowMessage && (Setting.Camera == launchoption))
                {
                    lblcameramessage.Text = Properties.Resources.strcameramessage;
                    stkcameramessage.Visibility = Visibility.Visible;
                    cameragesture.ShowMessage = false;
                    cameragesture.SetMessageValue();
                }
                // The no-supported-app and private-mode messages ignore ShowMessage and are never
                // cleared. They appear on every launch with the matching switch, replacing the
                // text LocalizeStrings put in lblcameramessage.
                if (Setting.CameraNoSuppApp == launchoption)
                {
                    this.lblcameramessage.Text = Properties.Resources.strcameranosuppapp;
                    this.stkcameramessage.Visibility = Visibility.Visible;
                }
                if (Setting.CameraPrivateMode == launchoption)
                {
                    this.lblcameramessage.Text = Properties.Resources.strcameraprivate;
                    this.stkcameramessage.Visibility = Visibility.Visible;
                }
            }

            // Camera settings follow the same hide-and-fall-back rule. Their message, label and
            // description text come from the settings object, not from the resource strings.
            camerasettings.GetDefaultSettings();
            if (camerasettings.Hide)
            {
                CameraSettings.Visibility = Visibility.Hidden;
                if (MainTabIndex.CameraSetting == tabindex)
                {
                    tabindex = MainTabIndex.Row;
                }
            }
            else
            {
                // The message panel is shown once on a /camerasettings launch and the flag is
                // cleared, yet the message text below is filled in either way.
                if (camerasettings.ShowMessage && (Setting.CameraSetting == launchoption))
                {
                    stkcamerasettingsmsg.Visibility = Visibility.Visible;
                    camerasettings.ShowMessage = false;
                    camerasettings.SetMessageValue();
                }
                lblcamerasettingmsg.Text = camerasettings.Message;
                runcamerasettings.Text = camerasettings.Label;
                lblcamerasettingsdesc.Text = camerasettings.Description;
                // Picks one of the two camera-settings layouts. When Winver equals WindowsVer.Win7
                // the W7 layout is shown, and any other value shows the W8 layout.
                if (WindowsVer.Win7 == camerasettings.Winver)
                {
                    stkcamerasettingslayoutW7.Visibility = Visibility.Visible;
                    stkcamerasettingslayoutW8.Visibility = Visibility.Hidden;
                }
                else
                {
                    stkcamerasettingslayoutW8.Visibility = Visibility.Visible;
                    stkcamerasettingslayoutW7.Visibility = Visibility.Hidden;
                }
            }

            // Cloud apps are listed even when the tab ends up hidden, because the list and the
            // selection logic run before the Hide check.
            cloudsettings.GetDefaultSettings();
            cloudapps = CloudApp.CreateCloudApps(cloudsettings.GetCloudAppList());
            this.lstCloud.ItemsSource = cloudapps;
            bool hascloudapps = false;
            // Recorded before the loop so the message logic further down can tell an empty list
            // apart.
            if (cloudapps.Count > 0)
            {
                hascloudapps = true;
            }
            // Selects the first app whose name contains the stored default app name as a
            // substring, then stops. For example, with apps "Notes" and "Notes Plus" and the
            // default "Notes", the first one wins. If no name matches, nothing is selected and the
            // labels keep their XAML text.
            foreach (var item in cloudapps)
            {
                if (item.AppName.Contains(cloudsettings.DefaultApp))
                {
                    lstCloud.SelectedItem = item;
                    lblcldappruntitle.Text = item.AppName;
                    hyplnkcloudapp.Focusable = true;
                    hyplnkcloudapp.SetValue(AutomationProperties.NameProperty, item.AppName);
                    lblcldappdescription.Text = item.Description;
                    // Onboarding apps show the sign-up image and make its link reachable by
                    // keyboard. Other app types hide the image and take the link out of tab order,
                    // and btncloudapply_Click repeats this rule.
                    if (item.AppType == CloudType.Onboarding)
                    {
                        this.imgreach.Visibility = Visibility.Visible;
                        this.hyplnksignup.Focusable = true;
                    }
                    else
                    {
                        this.imgreach.Visibility = Visibility.Hidden;
                        this.hyplnksignup.Focusable = false;
                    }
                    break;
                }
            }
            if (cloudsettings.Hide)
            {
                Cloud.Visibility = Visibility.Hidden;
                if (MainTabIndex.Cloud == tabindex)
                {
                    tabindex = MainTabIndex.Row;
                }
            }
            else
            {
                // The cloud message has two forms on a /cloud launch. With no apps, the selection
                // controls are hidden and the sign-up description is shown. In that branch
                // ShowMessage is not cleared, so the same screen returns on the next /cloud
                // launch.
                if (cloudsettings.ShowMessage && (Setting.Cloud == launchoption))
                {
                    if (!hascloudapps)
                    {
                        lblcloudmessage.Text = Properties.Resources.strcloudnoapp;
                        lblslctcloudapp.Visibility = Visibility.Hidden;
                        lstCloud.Visibility = Visibility.Hidden;
                        stkcloudapplyclose.Visibility = Visibility.Hidden;
                        lblcloudapp.Visibility = Visibility.Hidden;
                        lblcldapptitle.Visibility = Visibility.Hidden;
                        lblcldreachtitle.Visibility = Visibility.Visible;
                        this.lblcldappdescription.Text = Properties.Resources.strlenovoreachdesc + " " + Properties.Resources.strlearnmore + "!";
                        this.imgreach.Visibility = Visibility.Visible;
                        this.hyplnksignup.Focusable = true;
                    }
                    else
                    {
                        // With at least one app, the normal message is shown once and its flag is
                        // cleared and stored.
                        lblcloudmessage.Text = Properties.Resources.strcloudmessage;
                        cloudsettings.ShowMessage = false;
                        cloudsettings.SetMessageValue();
                    }
                    stkcloudmessage.Visibility = Visibility.Visible;
                }
            }

            // Decides which voice panel to show from four flags, after the usual
            // hide-and-fall-back check. If DAinstalled is true, the app link is shown when the
            // current language is supported and the default-language panel otherwise. If it is
            // false, the multi-language or uninstall panel is shown when the language is
            // supported, and the default-language panel otherwise.
            voicecommands.GetDefaultSettings();
            if (voicecommands.Hide)
            {
                Voice.Visibility = Visibility.Hidden;
                if (MainTabIndex.Voice == tabindex)
                {
                    tabindex = MainTabIndex.Row;
                }
            }
            else
            {
                if (voicecommands.DAinstalled)
                {
                    if (voicecommands.CurrentLangSupported)
                    {
                        lblvoiceapp.Visibility = Visibility.Visible;
                        hyplnkvoiceapp.Focusable = true;
                        // The one-time voice message needs all of these: not hidden, DAinstalled,
                        // current language supported, the /voice switch and ShowMessage set.
                        if (voicecommands.ShowMessage && (Setting.Voice == launchoption))
                        {
                            stkvoicemessage.Visibility = Visibility.Visible;
                            voicecommands.ShowMessage = false;
                            voicecommands.SetMessageValue();
                        }
                    }
                    else
                    {
                        stkvoicedeflanguage.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (voicecommands.LangSupported)
                    {
                        // The multi-language panel and the uninstall panel are alternatives.
                        // btnVoiceMulLangInstall_Click later hides the uninstall panel after
                        // starting the installer.
                        if (voicecommands.MultipleLangSystem)
                        {
                            stkvoicemullanguage.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            stkvoiceuninstall.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        stkvoicedeflanguage.Visibility = Visibility.Visible;
                    }
                }
            }

            // The accessibility tab is hidden either when unsupported or when marked hidden, and
            // in that case its controls are left at their XAML defaults. Unlike the other tabs
            // there is no launch switch for it, so no tab fallback is needed.
            accessibility.GetDefaultSettings();
            if (!accessibility.IsSupported || accessibility.Hide)
            {
                Accessibility.Visibility = Visibility.Hidden;
            }
            else
            {
                Accessibility.Visibility = Visibility.Visible;
                accessibilityfnlockcheck.IsChecked = accessibility.FnLockMode;
                accessibilitytouchcheck.IsChecked = accessibility.TouchAudioMode;
                accessibilityonscreencheck.IsChecked = accessibility.TouchOnScreenMode;
                // Maps the stored key to a radio button. Any value other than CapsLock, Home or
                // Insert falls back to the home option, so on Apply it will be saved as
                // KeyMap.Home.
                switch (accessibility.HomeKey)
                {
                    case KeyMap.CapsLock:
                        radioacesskeycaps.IsChecked = true;
                        break;
                    case KeyMap.Home:
                        radioacesskeyhome.IsChecked = true;
                        break;
                    case KeyMap.Insert:
                        radioacesskeyinsert.IsChecked = true;
                        break;
                    default:
                        radioacesskeyhome.IsChecked = true;
                        break;
                }
                // KeyMap.End maps to radioacessendkeyhome, which is the control
                // btnaccessapply_Click treats as End. Unknown values also land there.
                switch (accessibility.EndKey)
                {
                    case KeyMap.CapsLock:
                        radioacessendkeycaps.IsChecked = true;
                        break;
                    case KeyMap.End:
                        radioacessendkeyhome.IsChecked = true;
                        break;
                    case KeyMap.Insert:
                        radioacessendkeyinsert.IsChecked = true;
                        break;
                    default:
                        radioacessendkeyhome.IsChecked = true;
                        break;
                }
                accessibilitytouchcheck.DataContext = this;
                accessibilityfnlockcheck.DataContext = this;
                accessibilityonscreencheck.DataContext = this;
            }

            // The enum value is used directly as the tab position, so MainTabIndex members must
            // match the order of the tabs in MainTab.
            MainTab.SelectedIndex = (int)tabindex;
        }

        /// <summary>
        /// Shows a splash window, builds and fills the main window while it is hidden, and keeps
        /// the splash up for at least three seconds in total. The wait uses Thread.Sleep on the UI
        /// thread, so no window repaints or takes input during it.
        /// </summary>
        private void ShowSplashScreen()
        {
            this.Hide();
            About splash = new About();
            splash.Show();
            splash.Activate();
            // The timer covers building, localizing and filling the UI. For example, if that takes
            // 1.2 seconds, the thread then sleeps for the remaining 1.8 seconds. If it takes
            // longer than three seconds, there is no sleep.
            DateTime start = DateTime.Now;
            this.InitializeComponent();
            this.LocalizeStrings();
            this.InitGUI();
            DateTime end = DateTime.Now;
            TimeSpan elapsed = end - start;
            if (elapsed < TimeSpan.FromSeconds(3))
            {
                TimeSpan splashTime = TimeSpan.FromSeconds(3) - elapsed;
                System.Threading.Thread.Sleep(splashTime);
            }
            // The splash closes before the main window is shown and activated, so the two are
            // never on screen as rival active windows.
            splash.Close();
            this.Show();
            this.Activate();
            
        }

        /// <summary>
        /// Copies the localized resource strings into the labels, combo-box items and radio
        /// buttons. It needs the named controls from InitializeComponent, and it runs before
        /// InitGUI, which may replace some of the text, such as the camera message or the cloud
        /// description.
        /// </summary>
        private void LocalizeStrings()
        {
            this.lblhelp.Text = Properties.Resources.strhelp;
            this.lblabout.Text = Properties.Resources.strabout;

            this.lblmode.Text = Properties.Resources.strmode;
            this.lblcloud.Text = Properties.Resources.strcloud;
            this.lblvoice.Text = Properties.Resources.strvoice;
            this.lblcameragesture.Text = Properties.Resources.strcameragesture;
            this.lblcamerasettings.Text = Properties.Resources.strcamerasettings;

            this.lblmodetype.Text = Properties.Resources.strmodetype;
            this.lbldefault.Text = Properties.Resources.strdefault;
            this.lblrowdynamicmodehelp.Text = Properties.Resources.strlearnmore;

            this.lblmodeorder.Text = Properties.Resources.strmodeorder;
            this.lblmodeorderdesc.Text = Properties.Resources.strmodeorderdesc;
            this.lbldynamicmode.Text = Properties.Resources.strdynamicmode;
            this.lbldynamicmodedesc.Text = Properties.Resources.strdynamicmodedesc;
            this.lblquickaccess.Text = Properties.Resources.strquickaccess;

            this.lbladvmodetype.Text = Properties.Resources.strmodetype;
            this.lbladvshow.Text = Properties.Resources.strshow;
            this.lbladvdefault.Text = Properties.Resources.strdefault;
            this.lblautochangeapp.Text = Properties.Resources.strautochangeapp;

            this.lbllayflatmode.Text = Properties.Resources.strlayflatmode;
            this.lbllayflatmodedesc.Text = Properties.Resources.strlayflatmodedesc;
            this.lbllayflatmodehelp.Text = Properties.Resources.strlearnmore;

            this.lbladvdynamicmode.Text = Properties.Resources.strdynamicmode;
            this.lbladvdynamicmodedesc.Text = Properties.Resources.strdynamicmodedesc;
            this.lbladvdynamicmodehelp.Text = Properties.Resources.strlearnmore;

            this.lblrowapply.Text = Properties.Resources.strapply;
            this.lblrowclose.Text = Properties.Resources.strclose;

            this.lblslctcloudapp.Text = Properties.Resources.strslctcloudapp;
            this.lblcloudapp.Text = Properties.Resources.strcloudapp;
            this.lblcloudapply.Text = Properties.Resources.strapply;
            this.lblcloudclose.Text = Properties.Resources.strclose;

            this.lbldragonassistant.Text = Properties.Resources.strdragonassistant;
            // Some labels join several resource strings. The separating space is added here,
            // except between strdadesc2 and strlearnmore, which are joined directly.
            this.lbldadesc1.Text = Properties.Resources.strdadesc1 + " " + Properties.Resources.strdadesc2 + Properties.Resources.strlearnmore + ".";
            this.lblvoicerecognition.Text = Properties.Resources.strvoice;
            this.lblvoicedesc.Text = Properties.Resources.strvoicedesc + " " + Properties.Resources.strhelpsection;

            this.lblcameragesture2.Text = Properties.Resources.strcameragesture;
            this.lblcameragesturedesc1.Text = Properties.Resources.strcameragesturedesc1 + " " + Properties.Resources.strhelpsection;
            this.lblcameragesturedesc2.Text = Properties.Resources.strcameragesturedesc2;
            this.lblvideohelp.Text = Properties.Resources.strvideotutorial;
            this.lblcamerasettings2.Text = Properties.Resources.stradjustcamera;

            this.lblvoicemessage.Text = Properties.Resources.strvoicemessage;
            this.lblvoicedeflanguage.Text = Properties.Resources.strvoicedeflanguage;
            this.lblvoiceuninstall.Text = Properties.Resources.strvoiceuninstall;
            this.lblvoicemullang.Text = Properties.Resources.strvoicemullang;
            this.btndragoninstall.Content = Properties.Resources.strinstallda;

            this.lblcameramessage.Text = Properties.Resources.strcameramessage;
            this.lblqatooltip.Text = Properties.Resources.strqatooltip;

            this.lblW7normalmode.Text = Properties.Resources.strcamerasettingnormalmode;
            this.lblW7normalmodedesc.Text = Properties.Resources.strnormalmodedescW7;
            this.lblW7desktopshare.Text = Properties.Resources.strcamerasettingdesktop;
            this.lblW7desktopsharedesc.Text = Properties.Resources.strdesktopdesc;
            this.lblW7facetrack.Text = Properties.Resources.strcamerasettingfacetrack;
            this.lblW7facetrackdesc.Text = Properties.Resources.strfacetrackdesc;
            this.lblW8normalmode.Text = Properties.Resources.strcamerasettingnormalmode;
            this.lblW8normalmodedesc.Text = Properties.Resources.strnormalmodedescW8;

            this.lblrowsettings.Text = Properties.Resources.stradvancedsettings;
            this.lbladvancedsettings.Text = Properties.Resources.strbasicsettings;
            this.lbladvancedapply.Text = Properties.Resources.strapply;
            this.lbladvancedclose.Text = Properties.Resources.strclose;

            this.lblallsupmute.Text = Properties.Resources.strmute;
            this.lblallsupup.Text = Properties.Resources.strup;
            this.lblallsuptap.Text = Properties.Resources.strtap;
            this.lblallsupwaveleft.Text = Properties.Resources.strwaveleft;
            this.lblallsupwaveright.Text = Properties.Resources.strwaveright;
            this.lblallsupmutemedia.Text = Properties.Resources.strmutedesc;
            this.lblppttap.Text = Properties.Resources.strtap;
            this.lblallsupwavemedia.Text = Properties.Resources.strwaveleftmedia;
            this.lblallsupmediaright.Text = Properties.Resources.strwaverightmedia;
            this.lblallsuppdfleft.Text = Properties.Resources.strwaveleftpdf;
            this.lblallsuppdfright.Text = Properties.Resources.strwaverightpdf;
            this.lblallsuppptleft.Text = Properties.Resources.strwaveppt;
            this.lblallsuppptright.Text = Properties.Resources.strwaverightppt;
            this.lblallsuppictleft.Text = Properties.Resources.strwaveleftpict;
            this.lblallsuppictright.Text = Properties.Resources.strwaverightpict;
            this.lblallsupmediatap.Text = Properties.Resources.strtapmedia;
            this.lblallsupmediaupdown.Text = Properties.Resources.strupdownmedia;

            this.lblpptmute.Text = Properties.Resources.strmute;
            this.lblpptup.Text = Properties.Resources.strup;
            this.lblpptwaveleft.Text = Properties.Resources.strwaveleft;
            this.lblpptwaveright.Text = Properties.Resources.strwaveright;
            this.lblpptupdown.Text = Properties.Resources.strupdown;
            this.lblpptwaveleftdesc.Text = Properties.Resources.strwaveppt;
            this.lblpptwaverightdesc.Text = Properties.Resources.strwaverightppt;
            this.lblpptupdesc.Text = Properties.Resources.strupppt;

            this.lblmediamute.Text = Properties.Resources.strmute;
            this.lblmediaup.Text = Properties.Resources.strup;
            this.lblmediatap.Text = Properties.Resources.strtap;
            this.lblmediawaveleft.Text = Properties.Resources.strwaveleft;
            this.lblmediawaveright.Text = Properties.Resources.strwaveright;
            this.lblmediaupdown.Text = Properties.Resources.strupdown;
            this.lblmediamutemedia.Text = Properties.Resources.strmutedesc;
            this.lblmediatapdesc.Text = Properties.Resources.strtapmedia;
            this.lblmediaupdowndesc.Text = Properties.Resources.strupdownmedia;

            this.lblpdfmute.Text = Properties.Resources.strmute;
            this.lblpdfup.Text = Properties.Resources.strup;
            this.lblpdfwaveleft.Text = Properties.Resources.strwaveleft;
            this.lblpdfwaveright.Text = Properties.Resources.strwaveright;
            this.lblpdftap.Text = Properties.Resources.strtap;
            this.lblpdfupdown.Text = Properties.Resources.strupdown;
            this.lblpdfwaveleftdesc.Text = Properties.Resources.strwaveleftpdf;
            this.lblpdfwaverightdesc.Text = Properties.Resources.strwaverightpdf;

            this.lblpictmute.Text = Properties.Resources.strmute;
            this.lblpictup.Text = Properties.Resources.strup;
            this.lblpictwaveleft.Text = Properties.Resources.strwaveleft;
            this.lblpictwaveright.Text = Properties.Resources.strwaveright;
            this.lblpicttap.Text = Properties.Resources.strtap;
            this.lblpictupdown.Text = Properties.Resources.strupdown;
            this.lblpictwaveleftdesc.Text = Properties.Resources.strwaveleftpdf;
            this.lblpictwaverightdesc.Text = Properties.Resources.strwaverightpdf;

            this.lblhandtrackhand.Text = Properties.Resources.strhand;
            this.lblhandtrackhandgame.Text = Properties.Resources.strhanddesc;
            this.lblhandtrackhandppt.Text = Properties.Resources.strhanddesc;
            this.lblhandtrackgrab.Text = Properties.Resources.strgrab;
            this.lblhandtrackgrabgame.Text = Properties.Resources.strgrabdesc;
            this.lblhandtrackgrabppt.Text = Properties.Resources.strgrabdesc;
            this.lblallsupupdown.Text = Properties.Resources.strupdown;
            this.lblallsuppptup.Text = Properties.Resources.strupppt;
            this.lblallsuppptleft.Text = Properties.Resources.strwaveppt;
            this.lblmediawaveleftdesc.Text = Properties.Resources.strwaveleftmedia;

            this.lblhandhold.Text = Properties.Resources.strhold;
            this.lblhandholddesc.Text = Properties.Resources.strholdmedia;
            this.lblYes.Text = Properties.Resources.strYes;
            this.lblNo.Text = Properties.Resources.strNo;

            this.cmbitmallapp.Content = Properties.Resources.strallsuppapps;
            this.cmbitmhand.Content = Properties.Resources.strhandtracking;
            this.cmbitmmedia.Content = Properties.Resources.strmedia;
            this.cmbitmpdf.Content = Properties.Resources.strpdfebooks;
            this.cmbitmppt.Content = Properties.Resources.strpowerpoint;
            this.cmbitmpictvwr.Content = Properties.Resources.strpictureviwer;


            this.lblallappappcontrols.Text = Properties.Resources.strappcontrols;
            this.lblallappmedia.Text = Properties.Resources.strmedia;
            this.lblallapppowerpoint.Text = Properties.Resources.strpowerpointdesc;
            this.lblallapppdfebooks.Text = Properties.Resources.strpdfreaderdesc;
            this.lblallapppictdesc.Text = Properties.Resources.strpictviewerdesc;

            this.lblhoverappcontrols.Text = Properties.Resources.strappcontrols;
            this.lblhoverpowerpointdesc.Text = Properties.Resources.strpowerpointdesc;

            this.lblmediaallapps.Text = Properties.Resources.strappcontrols;
            this.lblmediamediaplayerdesc.Text = Properties.Resources.strmedia;

            this.lblreaderappcontrols.Text = Properties.Resources.strappcontrols;
            this.lblreaderpdfdesc.Text = Properties.Resources.strpdfreaderdesc;

            this.lblpictappcontrols.Text = Properties.Resources.strappcontrols;
            this.lblhandtrackingdesc.Text = Properties.Resources.strhandtrackingdesc;
            this.lblsupportedgames.Text = Properties.Resources.strsupportedgames;
            this.lblpictpictdesc.Text = Properties.Resources.strpictviewerdesc;
            this.lblpptpdfebook.Text = Properties.Resources.strpowerpdfebook;
            this.lblmediawaverightdesc.Text = Properties.Resources.strwaverightmedia;

            this.lblaccessibility.Text = Properties.Resources.straccessibility;
            this.lblfnlocktitle.Text = Properties.Resources.straccessfnlocktitle;
            this.lblfnlockdesc.Text = Properties.Resources.straccessfnlockdesc;
            this.lbltouchannounce.Text = Properties.Resources.straccesstouchannounce;
            this.lbltouchaudio.Text = Properties.Resources.straccesstouchaudio;
            this.lbltouchonscreen.Text = Properties.Resources.straccesstouchonscreen;
            this.lbltouchannouncedesc.Text = Properties.Resources.strtouchannouncedesc;
            this.lblkeymappingtitle.Text = Properties.Resources.straccesskeymappingtitle;
            this.lblaccesskeymapdesc.Text = Properties.Resources.straccesskeymapdesc;
            this.lbleaseofuselnk.Text = Properties.Resources.straccesseaseofuse;
            this.lblaccesseaseofusedesc.Text = Properties.Resources.straccesseaseofusedesc;
            this.lblhighcontrastlnk.Text = Properties.Resources.straccesshighcontrast;
            this.lblaccesshighcontrastdesc.Text = Properties.Resources.straccesshighcontrastdesc;
            this.radioacesskeyhome.Content = Properties.Resources.straccesskeyhome;
            this.radioacesskeycaps.Content = Properties.Resources.straccesskeycaps;
            this.radioacesskeyinsert.Content = Properties.Resources.straccesskeyinsert;
            this.radioacessendkeyhome.Content = Properties.Resources.straccesskeyend;
            this.radioacessendkeycaps.Content = Properties.Resources.straccesskeycaps;
            this.radioacessendkeyinsert.Content = Properties.Resources.straccesskeyinsert;
            this.lblaccessapply.Text = Properties.Resources.strapply;
            this.lblaccessclose.Text = Properties.Resources.strclose;
            this.lblxloptmode.Text = Properties.Resources.strxloptname;
            this.lblxloptmodedesc.Text = Properties.Resources.strxloptdesc;
        }

        /// <summary>
        /// The maximum size always follows the work area. With an external monitor, the window
        /// keeps its 1024 x 608 minimum and sizes to its content. Otherwise each axis is tested on
        /// its own against the primary screen in device-independent units. On an 800 x 600 screen
        /// the width is below 1024 and the height at most 600, so the window fills the work area,
        /// drops its minimum width and height and switches to manual sizing at the work-area corner.
        /// </summary>
        private void SupportLowDPI()
        {
            // The maximum size is set to the work area before any branch, so the window can never
            // grow past the usable desktop. That holds even when the content asks for more through
            // SizeToContent.
            bool monitor = Utililty.GetMonitorConnected();
            Rect workarea = Utililty.GetWorkingArea();
            this.MaxWidth = workarea.Width;
            this.MaxHeight = workarea.Height;
            // With a monitor connected, the screen-size tests are skipped altogether.
            if (monitor)
            {
                this.MinHeight = minheight;
                this.MinWidth = minwidth;
                SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
                this.scrlvwrmain.Focusable = false;
                return;
            }
            bool lowerres = false;
            // Width and height are judged separately, so a screen that is only too narrow resizes
            // the width alone while still marking the window as low resolution. For example, 1000
            // x 768 sets Width to the work-area width and MinWidth to 0, but keeps MinHeight at
            // 608.
            if (SystemParameters.PrimaryScreenWidth < minwidth)
            {
                Width = workarea.Width;
                this.MinWidth = 0;
                lowerres = true;
            }
            else
            {
                this.MinWidth = minwidth;
            }
            if (SystemParameters.PrimaryScreenHeight <= minscreenheight)
            {
                this.Height = workarea.Height;
                this.MinHeight = 0;
                lowerres = true;
            }
            else
            {
                this.MinHeight = minheight;
            }
            // Manual sizing is needed here, because SizeToContent would otherwise override the
            // Width and Height just assigned. The window is also moved to the work-area corner so
            // it starts fully on screen.
            if (lowerres)
            {
                this.Top = workarea.Top;
                this.Left = workarea.Left;
                this.SizeToContent = System.Windows.SizeToContent.Manual;
                // The main scroll viewer is focusable only in this reduced-size case. Every other
                // path sets Focusable to false.
                this.scrlvwrmain.Focusable = true;
                return;
            }
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            this.scrlvwrmain.Focusable = false;
            return;
        }

        /// <summary>
        /// Replaces the window's colour and image resources for the current theme. It then pushes
        /// the images that code assigns directly and rebuilds each row's images. It is called from
        /// the constructor after InitGUI and again on every user-preference change, and it needs
        /// both rows and launchoption to be set already.
        /// </summary>
        public void SetWindowColors()
        {
            // In high contrast, most colours come from the system brushes so they follow the
            // chosen contrast scheme. A few fixed colours and the image set are then chosen by the
            // control colour.
            if (SystemParameters.HighContrast)
            {
                this.Resources["TabItemColor"] = System.Windows.SystemColors.WindowTextBrush;
                this.Resources["TabItemSelectedColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#008B45");
                this.Resources["TabItemBorderBrush"] = SystemColors.WindowTextBrush;
                this.Resources["MainLineColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#872657");
                this.Resources["PanelBackgroundColor"] = System.Windows.SystemColors.WindowBrush;
                this.Resources["ListDefaultBackgroundColor"] = System.Windows.SystemColors.WindowBrush;
                this.Resources["TooltipBackgroundColor"] = System.Windows.SystemColors.WindowBrush;
                this.Resources["ListBackgroundColor"] = System.Windows.SystemColors.WindowBrush;
                this.Resources["ListSelectedBackgroundColor"] = System.Windows.SystemColors.WindowBrush;
                this.Resources["MainStartColor"] = System.Windows.SystemColors.WindowColor;
                this.Resources["MainStopColor"] = System.Windows.SystemColors.WindowColor;
                this.Resources["BorderColor"] = SystemColors.WindowFrameBrush;
                this.Resources["BorderBrushColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#B8B8B8");
                this.Resources["TableBackgroundColor"] = System.Windows.SystemColors.WindowTextBrush;
                this.Resources["TableForegroundColor"] = System.Windows.SystemColors.WindowBrush;
                    this.Resources["ListTextColor"] = System.Windows.SystemColors.WindowTextBrush;
                this.Resources["TableBorderColor"] = SystemColors.WindowFrameBrush;
                this.Resources["GestureTableBackgroundColor"] = SystemColors.WindowBrush;
                Color bkcolor = System.Windows.SystemColors.ControlColor;
                // Color.ToString gives #AARRGGBB, so this branch runs only for opaque black. The
                // next branch runs only for opaque white. Any other high-contrast control colour
                // updates the brushes above but leaves the images from the previous theme in
                // place.
                if (bkcolor.ToString() == "#FF000000")
                {
                    this.Resources["AboutTextColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                    this.Resources["TableForegroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                    this.Resources["AppIcon"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Adaptive_keyboard_Icon_Main_black.png", UriKind.Relative));
                    this.Resources["HelpImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/help_black_icon.png", UriKind.Relative));
                    this.Resources["HelpImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Help_OVER_black.png", UriKind.Relative));
                    this.Resources["FaceTrackingImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Facetracing_Mode_black.png", UriKind.Relative));
                    this.Resources["DesktopShareImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_Sharing_Mode_black.png", UriKind.Relative));
                    this.Resources["NormalImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Normal_Mode_black.png", UriKind.Relative));
                    this.Resources["AboutImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/info_black_icon.png", UriKind.Relative));
                    this.Resources["AboutImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_About_OVER_black.png", UriKind.Relative));
                    this.Resources["LogoImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/evritra_logo_white.png", UriKind.Relative));
                    this.Resources["ChangeRowImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Row_change_graphic_black.png", UriKind.Relative));
                    this.Resources["AboutBack"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Splash_screen_background_black.png", UriKind.Relative));
                    this.Resources["AlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/alert_white.png", UriKind.Relative));
                    this.Resources["CameraSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/camera_side.png", UriKind.Relative));
                    this.Resources["CloudSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/cloud_side.png", UriKind.Relative));
                    this.Resources["VoiceSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/voice_side.png", UriKind.Relative));
                    this.Resources["FnImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/fn_black.png", UriKind.Relative));
                    this.Resources["VoiceAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/voice_small_black.png", UriKind.Relative));

                    this.Resources["MinImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Minimise_UP.png", UriKind.Relative));
                    this.Resources["MinImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Minimise_OVER_black.png", UriKind.Relative));
                    this.Resources["CloseImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Close_UP.png", UriKind.Relative));
                    this.Resources["CloseImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Close_OVER_black.png", UriKind.Relative));

                    this.Resources["UpImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/up_black.png", UriKind.Relative));
                    this.Resources["RightImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/right_black.png", UriKind.Relative));
                    this.Resources["LeftImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/left_black.png", UriKind.Relative));
                    this.Resources["TapImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/tap_black.png", UriKind.Relative));
                    this.Resources["UpDownImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/up and down_black.png", UriKind.Relative));
                    this.Resources["MuteImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/mute_black.png", UriKind.Relative));
                    this.Resources["HoldImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/hold_black.png", UriKind.Relative));
                    this.Resources["GrabImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/grab_black.png", UriKind.Relative));
                    this.Resources["HandMoveImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/hand_tracking_black.png", UriKind.Relative));

                    // The camera alert image depends on the launch switch, so launching with
                    // /camera_privatemode shows the private-mode icon in every theme.
                    if (launchoption == Setting.CameraPrivateMode)
                    {
                        this.Resources["CameraAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/privatemode_black.png", UriKind.Relative));
                    }
                    else
                    {
                        this.Resources["CameraAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/camera_black.png", UriKind.Relative));
                    }
                    // Assigned through the properties, not the fields, so the bound slider
                    // checkboxes pick up the new images at once.
                    SliderOnImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_on_black.png", UriKind.Relative));
                    SliderOffImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_off_black.png", UriKind.Relative));
                }
                else if (System.Windows.SystemColors.ControlColor.ToString() == "#FFFFFFFF")
                {
                        // The opaque-white branch mirrors the black one with the opposite image
                        // set and text colours.
                        this.Resources["AboutTextColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                        this.Resources["TableForegroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                        this.Resources["AppIcon"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Adaptive_keyboard_Icon_Main_White.png", UriKind.Relative));
                        this.Resources["HelpImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/help_white_icon.png", UriKind.Relative));
                        this.Resources["HelpImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Help_OVER_white.png", UriKind.Relative));
                        this.Resources["FaceTrackingImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Facetracing_Mode_white.png", UriKind.Relative));
                        this.Resources["DesktopShareImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_Sharing_Mode_white.png", UriKind.Relative));
                        this.Resources["NormalImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Normal_Mode_white.png", UriKind.Relative));
                        this.Resources["AboutImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/info_white_icon.png", UriKind.Relative));
                        this.Resources["AboutImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_About_OVER_white.png", UriKind.Relative));
                        this.Resources["LogoImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/evritra_logo_black.png", UriKind.Relative));
                        this.Resources["ChangeRowImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Row_change_graphic_white.png", UriKind.Relative));
                        this.Resources["AboutBack"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Splash_screen_background_white.png", UriKind.Relative));
                        this.Resources["AlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/alert_black.png", UriKind.Relative));
                        this.Resources["CameraSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/camera_side_white.png", UriKind.Relative));
                        this.Resources["CloudSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/cloud_side_white.png", UriKind.Relative));
                        this.Resources["VoiceSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/voice_side_white.png", UriKind.Relative));
                        this.Resources["FnImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/fn_white.png", UriKind.Relative));
                        this.Resources["VoiceAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/voice_small_white.png", UriKind.Relative));
                        this.Resources["MinImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Minimise_UP.png", UriKind.Relative));
                        this.Resources["MinImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Minimise_OVER_white.png", UriKind.Relative));
                        this.Resources["CloseImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Close_UP.png", UriKind.Relative));
                        this.Resources["CloseImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Close_OVER_white.png", UriKind.Relative));

                        this.Resources["UpImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/up_white.png", UriKind.Relative));
                        this.Resources["RightImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/right_white.png", UriKind.Relative));
                        this.Resources["LeftImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/left_white.png", UriKind.Relative));
                        this.Resources["TapImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/tap_white.png", UriKind.Relative));
                        this.Resources["UpDownImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/up and down_white.png", UriKind.Relative));
                        this.Resources["MuteImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/mute_white.png", UriKind.Relative));
                        this.Resources["HoldImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/hold_white.png", UriKind.Relative));
                        this.Resources["GrabImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/grab_white.png", UriKind.Relative));
                        this.Resources["HandMoveImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/hand_tracking_white.png", UriKind.Relative));

                        if (launchoption == Setting.CameraPrivateMode)
                        {
                            this.Resources["CameraAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/privatemode_white.png", UriKind.Relative));
                        }
                        else
                        {
                            this.Resources["CameraAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/camera_white.png", UriKind.Relative));
                        }
                        SliderOnImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_on_white.png", UriKind.Relative));
                        SliderOffImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_off_white.png", UriKind.Relative));

                }
            }
            else
            {
                // Outside high contrast every colour is a fixed value, so a switch back from high
                // contrast fully restores the normal look.
                this.Resources["TabItemColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                this.Resources["TabItemSelectedColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#269FD9");
                this.Resources["TabItemBorderBrush"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                this.Resources["MainLineColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#EE3124");
                this.Resources["PanelBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#D5D5D5");
                this.Resources["TooltipBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#F6F7E7");
                this.Resources["ListBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#EAEAEA");
                this.Resources["ListSelectedBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                this.Resources["ListDefaultBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFD3E0E8");
                this.Resources["MainStartColor"] = (Color)ColorConverter.ConvertFromString("#DCDCDC");
                this.Resources["MainStopColor"] = (Color)ColorConverter.ConvertFromString("#888888");
                this.Resources["BorderColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#D5D5D5");
                this.Resources["BorderBrushColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#B8B8B8");
                this.Resources["TableBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#888888");
                this.Resources["TableForegroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                this.Resources["AboutTextColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                this.Resources["ListTextColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                this.Resources["TableBorderColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#888888");
                this.Resources["TableForegroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEEEEE");
                this.Resources["GestureTableBackgroundColor"] = (SolidColorBrush)new BrushConverter().ConvertFrom("#D5D5D5");
                this.Resources["AppIcon"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Smarkt_Keys_master.png", UriKind.Relative));
                this.Resources["HelpImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Help_UP.png", UriKind.Relative));
                this.Resources["HelpImgHover"] = new BitmapImage(new Uri("/Assets/Desktop_UX_Common_Export_Help_OVER.png", UriKind.Relative));
                this.Resources["FaceTrackingImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/facetracking.png", UriKind.Relative));
                this.Resources["DesktopShareImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/desktopshare.png", UriKind.Relative));
                this.Resources["NormalImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/normal.png", UriKind.Relative));
                this.Resources["AboutImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_About_UP.png", UriKind.Relative));
                this.Resources["AboutImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_About_OVER.png", UriKind.Relative));
                this.Resources["LogoImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Evritra.png", UriKind.Relative));
                this.Resources["ChangeRowImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/drag_drop_image.png", UriKind.Relative));
                this.Resources["AboutBack"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Splash_screen_background.png", UriKind.Relative));
                this.Resources["AlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/alert.png", UriKind.Relative));
                this.Resources["CameraSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/camera_side.png", UriKind.Relative));
                this.Resources["CloudSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/cloud_side.png", UriKind.Relative));
                this.Resources["VoiceSideImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/voice_side.png", UriKind.Relative));
                this.Resources["FnImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/fn.png", UriKind.Relative));
                this.Resources["VoiceAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/voice_small.png", UriKind.Relative));
                this.Resources["MinImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Minimise_UP.png", UriKind.Relative));
                this.Resources["MinImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Minimise_OVER.png", UriKind.Relative));
                this.Resources["CloseImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Close_UP.png", UriKind.Relative));
                this.Resources["CloseImgHover"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/Desktop_UX_Common_Export_Close_OVER.png", UriKind.Relative));

                this.Resources["UpImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/up.png", UriKind.Relative));
                this.Resources["RightImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/right.png", UriKind.Relative));
                this.Resources["LeftImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/left.png", UriKind.Relative));
                this.Resources["TapImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/tapt.png", UriKind.Relative));
                this.Resources["UpDownImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/up and down.png", UriKind.Relative));
                this.Resources["MuteImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/mute.png", UriKind.Relative));
                this.Resources["HoldImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/hold.png", UriKind.Relative));
                this.Resources["GrabImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/grab.png", UriKind.Relative));
                this.Resources["HandMoveImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/hand_tracking.png", UriKind.Relative));
                if (launchoption == Setting.CameraPrivateMode)
                {
                    this.Resources["CameraAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/privatemode.png", UriKind.Relative));
                }
                else
                {
                    this.Resources["CameraAlertImg"] = new BitmapImage(new Uri("/dfrcfg;component/Assets/camera.png", UriKind.Relative));
                }
                SliderOnImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_on.png", UriKind.Relative));
                SliderOffImg = new BitmapImage(new Uri("/dfrcfg;component/Assets/slider_off.png", UriKind.Relative));
            }

            // These four images are assigned in code and not bound, so they must be reset from the
            // new resources here, or they would keep the old theme until the next hover.
            this.imgabout.Source = (BitmapImage)this.Resources["AboutImg"];
            this.imghelp.Source = (BitmapImage)this.Resources["HelpImg"];
            this.imgMin.Source = (BitmapImage)this.Resources["MinImg"];
            this.imgX.Source = (BitmapImage)this.Resources["CloseImg"];
            // Each Row picks its own images, so a theme change reaches the list entries only
            // through this call.
            foreach (Row row in rows)
            {
                row.SetRowImages();
            }
        }

        /// <summary>
        /// Opens the help table of contents. The file is looked for first in a folder named after
        /// the current UI language under the program path, and then directly under the program
        /// path.
        /// </summary>
        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            string langdir = Utililty.GetCurrentUILanguage();
            String helpfile = Utililty.GetPath() + "\\" + langdir + "\\" + Utililty.helpfile;
            if (!System.IO.File.Exists(helpfile))
            {
                helpfile = Utililty.GetPath() + "\\" + Utililty.helpfile;
            }
            // With a null parent, the help viewer is not owned by this window.
            System.Windows.Forms.Help.ShowHelp(null, helpfile, System.Windows.Forms.HelpNavigator.TableOfContents);
        }

        /// <summary>
        /// Writes the row settings from the pane that is showing, then the order and flags of each
        /// row, and finally saves the overall row settings. The advanced-only options are left
        /// unchanged when applying from the basic pane.
        /// </summary>
        private void btnrowapply_Click(object sender, RoutedEventArgs e)
        {
            if (rowwindowtype == ROW_WINDOW_TYPE.Basic)
            {
                // IsChecked is nullable, so comparing with true treats both the unchecked and the
                // indeterminate state as false.
                if (this.rowdynamicmodecheck.IsChecked == true)
                {
                    rowsettings.DynamicMode = true;
                }
                else
                {
                    rowsettings.DynamicMode = false;
                }
            }
            else
            {
                if (this.rowadvdynamicmodecheck.IsChecked == true)
                {
                    rowsettings.DynamicMode = true;
                }
                else
                {
                    rowsettings.DynamicMode = false;
                }
                if (this.rowadvlayflatmodecheck.IsChecked == true)
                {
                    rowsettings.LayFlatMode = true;
                }
                else
                {
                    rowsettings.LayFlatMode = false;
                }
                // XLOptMode is written only when supported. Otherwise its stored value is kept,
                // whatever the hidden checkbox shows.
                if (rowsettings.XLOptModeSupported) { 
                if (this.rowadvxloptmodecheck.IsChecked == true)
                {
                    rowsettings.XLOptMode = true;
                }
                else
                {
                    rowsettings.XLOptMode = false;
                }
                }
            }
            // The list position becomes the row order. For example, the third row in the list gets
            // (RowOrder)2, so the enum values must follow list positions starting at 0.
            int j = 0;
            foreach (Row row in rows)
            {
                row.Order = (RowOrder)j;
                row.SetCurrentValues();
                // The loop does not stop at the first match, so if several rows are flagged, the
                // last one in list order decides QuickAccess and DefaultRow. If no row is flagged,
                // the earlier stored value is kept.
                if (row.QuickAccess == true)
                {
                    rowsettings.QuickAccess = row.Type;
                }
                if (row.Default == true)
                {
                    rowsettings.DefaultRow = row.Type;
                }
                j++;
            }
            // Runs after every Row has saved its own values, so the overall settings are written
            // last.
            rowsettings.SetCurrentValues();
        }


        /// <summary>
        /// Copies the accessibility checkboxes and key-mapping radio buttons into the accessibility
        /// object and saves them with a single SetCurrentValues call at the end.
        /// </summary>
        private void btnaccessapply_Click(object sender, RoutedEventArgs e)
        {
            if (accessibilityfnlockcheck.IsChecked == true)
            {
                accessibility.FnLockMode = true;
            }
            else
            {
                accessibility.FnLockMode = false;
            }

            if (accessibilitytouchcheck.IsChecked == true)
            {
                accessibility.TouchAudioMode = true;
            }
            else
            {
                accessibility.TouchAudioMode = false;
            }
            if (accessibilityonscreencheck.IsChecked == true)
            {
                accessibility.TouchOnScreenMode = true;
            }
            else
            {
                accessibility.TouchOnScreenMode = false;
            }
            // Insert is checked first, then Caps Lock. Any other state, including nothing checked,
            // saves Home. The End key mapping below follows the same order and falls back to End.
            if (radioacesskeyinsert.IsChecked == true)
            {
                accessibility.HomeKey = KeyMap.Insert;
            }
            else if (radioacesskeycaps.IsChecked == true)
            {
                accessibility.HomeKey = KeyMap.CapsLock;
            }
            else 
            {
                accessibility.HomeKey = KeyMap.Home;
            }
            if (radioacessendkeyinsert.IsChecked == true)
            {
                accessibility.EndKey = KeyMap.Insert;
            }
            else if (radioacessendkeycaps.IsChecked == true)
            {
                accessibility.EndKey = KeyMap.CapsLock;
            }
            else
            {
                accessibility.EndKey = KeyMap.End;
            }
            accessibility.SetCurrentValues();
        }

        private void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move;
        }

        private void OnListViewDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// The apply button is enabled once any cloud app is selected and stays enabled afterwards.
        /// </summary>
        public void lstCloud_Selected(object sender, RoutedEventArgs e)
        {
            if (!btncloudapply.IsEnabled)
            {
                this.btncloudapply.IsEnabled = true;
            }
        }

        /// <summary>
        /// Saves the selected cloud app as the default and refreshes the same title, link name,
        /// description and sign-up visibility that InitGUI sets at startup. SelectedItem is cast
        /// without a check, and the apply button is enabled only by a selection.
        /// </summary>
        private void btncloudapply_Click(object sender, RoutedEventArgs e)
        {
            CloudApp app = (CloudApp)lstCloud.SelectedItem;
            cloudsettings.DefaultApp = app.AppName;
            this.lblcldappruntitle.Text = app.AppName;
            hyplnkcloudapp.Focusable = true;
            hyplnkcloudapp.SetValue(AutomationProperties.NameProperty, app.AppName);
            lblcldappdescription.Text = app.Description;
            if (app.AppType == CloudType.Onboarding)
            {
                this.imgreach.Visibility = Visibility.Visible;
                this.hyplnksignup.Focusable = true;
            }
            else
            {
                this.imgreach.Visibility = Visibility.Hidden;
                this.hyplnksignup.Focusable = false;
            }
            cloudsettings.SetCurrentValues();
        }
        
        /// <summary>
        /// Collapses the whole content grid while minimized and shows it again on restore.
        /// </summary>
        private void MainFrame_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                this.ContentGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.ContentGrid.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Starts the installer through the voice settings object and hides the uninstall panel at
        /// once, without waiting for the installer to finish.
        /// </summary>
        private void btnVoiceMulLangInstall_Click(object sender, RoutedEventArgs e)
        {
            voicecommands.LaunchDragonInstaller();
            this.stkvoiceuninstall.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens a topic of the compiled help file, using the same language-folder fallback as
        /// HelpButton_Click. The topic is chosen by the name of the clicked hyperlink, and the
        /// dynamic-mode links from both panes open the same topic.
        /// </summary>
        private void Hyperlink_RequestNavigate_Help(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            string langdir = Utililty.GetCurrentUILanguage();
            String helpfile = Utililty.GetPath() + "\\" + langdir + "\\" + Utililty.helpfile;
            if (!System.IO.File.Exists(helpfile))
            {
                helpfile = Utililty.GetPath() + "\\" + Utililty.helpfile;
            }
            String topicLink = "";
            switch (link.Name)
            {
                case "hyplnkrowdynamicmode":
                    topicLink = "dfrcfg.chm::/endynmode.htm";
                    break;
                case "hyplnklayflatmode":
                    topicLink = "dfrcfg.chm::/layflat.htm";
                    break;
                case "hyplnkdynamicmode":
                    topicLink = "dfrcfg.chm::/endynmode.htm";
                    break;
                default: break;
            }

            // Handled stops the hyperlink from following its own NavigateUri after the help viewer
            // opens.
            System.Windows.Forms.Help.ShowHelp(null, helpfile, System.Windows.Forms.HelpNavigator.Topic, topicLink);
            e.Handled = true;
        }

        /// <summary>
        /// Asks the gesture settings to start the tutorial. Any exception is swallowed, and the
        /// finally block marks the event as handled whether the launch worked or not.
        /// </summary>
        private void Hyperlink_RequestNavigate_Video(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                cameragesture.LaunchEyeSightTutorial();
            }
            catch (Exception)
            {
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void Hyperlink_RequestNavigate_Voice_Learn(object sender, RequestNavigateEventArgs e)
        {
            // Opens a fixed web page through the shell, which hands it to the default browser.
            Process.Start("http://www.nuance.com/dragon/dragon-assist");
            e.Handled = true;
        }

        private void Hyperlink_RequestNavigate_Support(object sender, RequestNavigateEventArgs e)
        {
            // Opens the hyperlink's own target through the shell, so the address comes from the
            // XAML and not from code.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void Hyperlink_Click_Reach(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.cloud-vendor.example/products/cloud/reach/");
            e.Handled = true;
        }
        /// <summary>
        /// Dispatches app-launch links by control name to the matching settings object. Any other
        /// link name does nothing, but the event is still marked handled.
        /// </summary>
        private void Hyperlink_RequestNavigate_App(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;

            switch (link.Name)
            {
                case "hyplnkcameraapp":
                    cameragesture.LaunchEyeSight();
                    break;
                case "hyplnkvoiceapp":
                    voicecommands.LaunchDragon();
                    break;
                case "hyplnkcloudapp":
                    cloudsettings.LaunchDefaultApp();
                    break;
                case "hyplnkcamerasettings":
                    camerasettings.LaunchApp();
                    break;
                default: break;
            }
            e.Handled = true;
        }


        /// <summary>
        /// Each gesture category in the combo box has its own panel. Selecting an item shows that
        /// panel and hides the other five, so exactly one is visible. An item with an unknown name
        /// leaves the panels as they were.
        /// </summary>
        private void CameraItem_Selected(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = (ComboBoxItem)sender;
            string name = item.Name;
            switch (name)
            {
                case "cmbitmallapp":
                    this.stkhoverallsupapp.Visibility = Visibility.Visible;
                    this.stkhoverpptapp.Visibility = Visibility.Hidden;
                    this.stkhovermediaapp.Visibility = Visibility.Hidden;
                    this.stkhoverreaderapp.Visibility = Visibility.Hidden;
                    this.stkhoverpictapp.Visibility = Visibility.Hidden;
                    this.stkhoverhandtrack.Visibility = Visibility.Hidden;
                    break;
                case "cmbitmppt":
                    this.stkhoverallsupapp.Visibility = Visibility.Hidden;
                    this.stkhoverpptapp.Visibility = Visibility.Visible;
                    this.stkhovermediaapp.Visibility = Visibility.Hidden;
                    this.stkhoverreaderapp.Visibility = Visibility.Hidden;
                    this.stkhoverpictapp.Visibility = Visibility.Hidden;
                    this.stkhoverhandtrack.Visibility = Visibility.Hidden;
                    break;
                case "cmbitmmedia":
                    this.stkhoverallsupapp.Visibility = Visibility.Hidden;
                    this.stkhoverpptapp.Visibility = Visibility.Hidden;
                    this.stkhovermediaapp.Visibility = Visibility.Visible;
                    this.stkhoverreaderapp.Visibility = Visibility.Hidden;
                    this.stkhoverpictapp.Visibility = Visibility.Hidden;
                    this.stkhoverhandtrack.Visibility = Visibility.Hidden;
                    break;
                case "cmbitmpdf":
                    this.stkhoverallsupapp.Visibility = Visibility.Hidden;
                    this.stkhoverpptapp.Visibility = Visibility.Hidden;
                    this.stkhovermediaapp.Visibility = Visibility.Hidden;
                    this.stkhoverreaderapp.Visibility = Visibility.Visible;
                    this.stkhoverpictapp.Visibility = Visibility.Hidden;
                    this.stkhoverhandtrack.Visibility = Visibility.Hidden;
                    break;
                case "cmbitmpictvwr":
                    this.stkhoverallsupapp.Visibility = Visibility.Hidden;
                    this.stkhoverpptapp.Visibility = Visibility.Hidden;
                    this.stkhovermediaapp.Visibility = Visibility.Hidden;
                    this.stkhoverreaderapp.Visibility = Visibility.Hidden;
                    this.stkhoverpictapp.Visibility = Visibility.Visible;
                    this.stkhoverhandtrack.Visibility = Visibility.Hidden;
                    break;
                case "cmbitmhand":
                    this.stkhoverallsupapp.Visibility = Visibility.Hidden;
                    this.stkhoverpptapp.Visibility = Visibility.Hidden;
                    this.stkhovermediaapp.Visibility = Visibility.Hidden;
                    this.stkhoverreaderapp.Visibility = Visibility.Hidden;
                    this.stkhoverpictapp.Visibility = Visibility.Hidden;
                    this.stkhoverhandtrack.Visibility = Visibility.Visible;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Opens the system accessibility pages through the accessibility object, chosen by link
        /// name.
        /// </summary>
        private void HyperlinkAccessibility_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            switch (link.Name)
            {
                case "hyplnkaccesseaseofuse":
                    accessibility.LaunchEaseOfUseCenter();
                    break;
                case "hyplnkaccesshighcontrast":
                    accessibility.LaunchHighContrastSettings();
                    break;
                default: break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Lets the user move the window by pressing on its frame. DragMove throws unless the left
        /// button is down, so the state is checked first.
        /// </summary>
        private void MainFrame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// While the add-app helper is running, every key is consumed here before the base
        /// handling. Together with IsHitTestVisible being false, this keeps the window inert until
        /// appinstance_Exited runs.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (isaddappsshown)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Underlines a hyperlink only while the pointer is over it. Leaving clears the decoration
        /// entirely.
        /// </summary>
        private void HyperLink_MouseEnter(object sender, MouseEventArgs e)
        {
            Hyperlink hyperlink = (Hyperlink)sender;
            hyperlink.TextDecorations = TextDecorations.Underline;
        }

        private void HyperLink_MouseLeave(object sender, MouseEventArgs e)
        {
            Hyperlink hyperlink = (Hyperlink)sender;
            hyperlink.TextDecorations = null;
        }

        private void imgMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The hover images are read from the resources at each event, so they always match the
        /// theme that SetWindowColors last applied.
        /// </summary>
        private void Minimize_MouseEnter(object sender, MouseEventArgs e)
        {
            this.imgMin.Source = (BitmapImage)this.Resources["MinImgHover"];
        }

        private void Minimize_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imgMin.Source = (BitmapImage)this.Resources["MinImg"];
        }

        private void imgX_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Close_MouseEnter(object sender, MouseEventArgs e)
        {
            this.imgX.Source = (BitmapImage)this.Resources["CloseImgHover"];
        }

        private void Close_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imgX.Source = (BitmapImage)this.Resources["CloseImg"];
        }

        /// <summary>
        /// Finds the row whose edit button was clicked, then starts the dfraddapp.exe helper from
        /// the program folder with arguments for that row's type. The window is locked until the
        /// helper exits. Any exception from the lookup or the launch ends in the catch block.
        /// </summary>
        private void btneditapp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Row target = null;
                Button button = (Button)sender;
                // The button's automation name identifies its row. It must equal that row's
                // EditAutoChangeAccessName, and the first row that matches is used.
                string name = (string)button.GetValue(AutomationProperties.NameProperty);
                foreach (var item in rows)
                {
                    if (item.EditAutoChangeAccessName == name)
                    {
                        target = item;
                        break;
                    }
                }
               
                    string cmd = Utililty.GetPath() + "\\dfraddapp.exe";
                    {
                        string paras = Utililty.GetAddAppParameter(target.Type);
                        // The window is locked before Start, so the user cannot start a second
                        // helper in the meantime.
                        this.IsHitTestVisible = false;
                        isaddappsshown = true;
                        // Process raises Exited only when EnableRaisingEvents is true. Without it
                        // the window would stay locked.
                        appinstance.EnableRaisingEvents = true;
                        appinstance.StartInfo.FileName = cmd;
                        appinstance.StartInfo.Arguments = paras;
                        // One handler, attached before Start so that a quick exit is not missed.
                        appinstance.Exited -= appinstance_Exited;
                        appinstance.Exited += new EventHandler(appinstance_Exited);
                        appinstance.Start();
                        e.Handled = true;
                    }
            }
            catch (Exception ex)
            {
                // After a failed launch the window is made usable again, and the user is told why.
                this.IsHitTestVisible = true;
                isaddappsshown = false;
                MessageBox.Show(this, ex.Message, Properties.Resources.streditapptip, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs when the helper process ends. It unlocks the window and has each row reload its app
        /// list, which picks up whatever the helper changed. Any exception, including one thrown
        /// while the rows reload, is swallowed.
        /// </summary>
        public void appinstance_Exited(object sender, EventArgs data)
        {
            try
            {
                // Exited comes from a worker thread, so all control and collection access is
                // marshalled to the UI thread, and Invoke waits for it to finish.
                dispatcher.Invoke(() =>
                {
                    this.IsHitTestVisible = true;
                    isaddappsshown = false;
                    foreach (var item in rows)
                    {
                        item.UpdateAppList();
                    }

                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Swaps in the themed hover image for the help button, and the leave handler restores the
        /// normal one.
        /// </summary>
        private void HelpButton_MouseEnter(object sender, MouseEventArgs e)
        {
            this.imghelp.Source = (BitmapImage)this.Resources["HelpImgHover"];
        }

        private void HelpButton_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imghelp.Source = (BitmapImage)this.Resources["HelpImg"];
        }

        /// <summary>
        /// Same hover swap for the About button.
        /// </summary>
        private void AboutButton_MouseEnter(object sender, MouseEventArgs e)
        {
            this.imgabout.Source = (BitmapImage)this.Resources["AboutImgHover"];
        }

        private void AboutButton_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imgabout.Source = (BitmapImage)this.Resources["AboutImg"];
        }
        /// <summary>
        /// Opens the same fixed page as Hyperlink_Click_Reach, through the shell.
        /// </summary>
        private void Hyperlink_RequestNavigate_CloudHelp(object sender, RequestNavigateEventArgs e)
        {
            Process.Start("http://www.cloud-vendor.example/products/cloud/reach/");
            e.Handled = true;
        }
        /// <summary>
        /// Leaves the event unhandled so the press keeps routing to the controls inside the scroll
        /// viewer.
        /// </summary>
        private void scrlvwrmain_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }

        /// <summary>
        /// Stops the user from hiding every row. The clicked checkbox's automation name is matched
        /// against ShowAccessName to find its row. If no other row, compared by Type, is still
        /// shown, the checkbox is checked again.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            Row currentrow = null;
            CheckBox btn = (CheckBox)sender;
            string name = (string)btn.GetValue(AutomationProperties.NameProperty);
            foreach (var item in rows)
            {
                if (item.ShowAccessName == name)
                {
                    currentrow = item;
                    break;
                }
            }
            // For example, with rows A, B and C where only A is shown, unchecking A finds no other
            // row with Show true, so A is re-checked. If B is also shown, A may be unchecked.
            bool lastcheck = true;
            foreach (var item in rows)
            {
                if (currentrow.Type != item.Type && true == item.Show)
                {
                    lastcheck = false;
                    break;
                }
            }
            if (lastcheck)
            {
                btn.IsChecked = true;
            }
            // Marked handled after the check, so the click goes no further up the tree.
            e.Handled = true;
        }
    }
}
