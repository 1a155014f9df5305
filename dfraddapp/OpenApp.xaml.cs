using System.Windows;
using System.Windows.Controls;
using APP_PROPERTIES = dfraddapp.Properties.Resources;

namespace dfraddapp
{
    /// <summary>
    /// Picker of the running programs. The chosen one is handed to the owning MainWindow, which
    /// lists it until Apply writes it.
    /// </summary>
    public partial class OpenApp : Window
    {
        public OpenApp()
        {
            InitializeComponent();

            Title = APP_PROPERTIES.straddprogram;
            lbladd.Text = APP_PROPERTIES.straddprogram;
            lblclose.Text = APP_PROPERTIES.strclose;

            lstRunningApps.ItemsSource = ModeApp.CreateModeApps();
        }

        private void lstRunningApps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnadd.IsEnabled = (lstRunningApps.SelectedItem != null);
        }

        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Owner).AddApp((ModeApp)lstRunningApps.SelectedItem);
            Close();
        }
    }
}
