/*
 * Shows the about window and recolors its text, border and background image to match the system's
 * high-contrast setting. The constructor fills the first paragraph from resources, subscribes to
 * user-preference changes so the colors refresh while the window exists, then applies the colors
 * once. A mouse press anywhere on the window hides it rather than closing it.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace SmartKeySettings
{
    /// <summary>
    /// Interaction logic for about.xaml
    /// </summary>
    public partial class About : System.Windows.Window
    {
        public About()
        {
            InitializeComponent();
            lblPara1.Text = SmartKeySettings.Properties.Resources.straboutdescription;
            // UserPreferenceChanged fires for many kinds of preference change, not only contrast,
            // so SetWindowColors runs on each one and must give the same result when repeated.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            SetWindowColors();
        }

        void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            SetWindowColors();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Hide keeps the window object alive, so it can be shown again without being rebuilt.
            Hide();
        }
        /// <summary>
        /// Chooses one of three palettes: high contrast with a black control color gets white text
        /// and border with the black background image; any other high-contrast scheme gets black
        /// text and border with the white image; normal mode gets white text with the default
        /// image.
        /// </summary>
        private void SetWindowColors()
        {
            if (SystemParameters.HighContrast)
            {
                // Color.ToString gives the #AARRGGBB form, so a black control color reads as
                // #FF000000.
                if (SystemColors.ControlColor.ToString() == "#FF000000")
                {
                    lblversion.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                    lbltitle.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                    lblPara1.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                    lblPara2.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                    MainBackground.Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFFFF");
                    // The image path is resolved against this window's base URI rather than the
                    // working directory.
                    BitmapImage bi3 = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), @"Assets/Splash_screen_background_black.png"));
                    this.Background = new ImageBrush(bi3);
                }
                else
                {
                    lblversion.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                    lbltitle.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                    lblPara1.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                    lblPara2.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                    MainBackground.Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF000000");
                    BitmapImage bi3 = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), @"Assets/Splash_screen_background_white.png"));
                    this.Background = new ImageBrush(bi3);
                }
            }
            else
            {
                lblversion.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                lbltitle.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                lblPara1.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                lblPara2.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF");
                // Alpha 00 makes the border fully transparent, so it is invisible outside high
                // contrast.
                MainBackground.Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom("#00FFFFFF");
                BitmapImage bi3 = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), @"Assets/Splash_screen_background.png"));
                this.Background = new ImageBrush(bi3);
            }
        }
    }
}
