/*
 * A WPF user control that shows one image file inside a zoom panel. At construction it takes its
 * event aggregator, system service and viewer view model from the service locator. ShowImage loads
 * the given file into the Image element and resets the zoom to 1 on success. A blank name, a
 * missing file or any load failure shows an empty bitmap instead.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaction logic for NFBitmapViewerViewUserControl.xaml
    /// </summary>
    public partial class NFBitmapViewerViewUserControl : System.Windows.Controls.UserControl
    {
        private readonly IEventAggregator _EventAggregator;

        public NFBitmapViewerViewUserControl()
        {
            InitializeComponent();
            // Services are resolved in the constructor, so ServiceLocator.Current must already be
            // configured before this control is created.
            _EventAggregator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEventAggregator>();
            SystemService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFSystemClientService>();
            ViewerViewModel = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<NFViewerViewModel>();
        }

        /// <summary>
        /// Gets or sets System Service for the whole System
        /// </summary>
        public INFSystemClientService SystemService { get; set; }

        public NFViewerViewModel ViewerViewModel { get; set; }

        /// <summary>
        /// Yields null whenever DataContext is unset or holds a different type.
        /// </summary>
        public NFBitmapViewerViewModel ViewModel { get { return DataContext as NFBitmapViewerViewModel; } }

        public void Initialize()
        {
        }

        public void ShowImage(string Filename = "")
        {
            // The existence check goes through ZlpIOHelper rather than System.IO, and blank names
            // never reach it.
            if (!String.IsNullOrWhiteSpace(Filename) && ZlpIOHelper.FileExists(Filename))
            {
                try
                {
                    var _bitmap = new BitmapImage();
                    _bitmap.BeginInit();
                    // OnLoad decodes the whole file during EndInit, so the file is not held open
                    // once the bitmap is shown.
                    _bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    _bitmap.CreateOptions = BitmapCreateOptions.DelayCreation;  //Remarkably important: do not lock the image and especially do not lock the metadata reader
                    _bitmap.UriSource = new Uri(Filename);
                    _bitmap.EndInit();
                    Image.Source = _bitmap;
                    // Zoom is reset only after a successful load, so a new image starts at its
                    // natural scale.
                    ZoomPanel.ZoomFactor = 1;
                }
                catch (Exception)
                {
                    // A failed load replaces the previous picture with an empty bitmap, so no
                    // stale image stays visible.
                    Image.Source = new BitmapImage();
                }
            }
            else
            {
                Image.Source = new BitmapImage();
            }
        }
    }
}
