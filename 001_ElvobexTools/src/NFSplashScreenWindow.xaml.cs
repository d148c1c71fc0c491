/*
 * Code-behind for the splash window, adding a lookup of resources by key. The manager sets its
 * data context to the view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Tools
{
    /// <summary>
    /// Interaction logic for NFSplashScreenWindow.xaml
    /// </summary>
    public partial class NFSplashScreenWindow : Window
    {
        public NFSplashScreenWindow()
        {
            InitializeComponent();
        }

        private bool _Loaded;

        public string GetString(string ResourceKey)
        {
            // FindResource throws when the key is not found, so a missing key gives an exception
            // rather than null.
            return this.FindResource(ResourceKey).ToString();
        }

        private void Border_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var WasLoaded = _Loaded;
            _Loaded = true;
        }
    }
}
