/*
 * Wraps one file or one directory of the file pool as a bindable tree row. The directory
 * constructor makes an expandable folder row whose icon switches between open and closed with
 * IsExpanded. The file constructor takes its icon and type text from the infrastructure service by
 * extension. Icons are kept as PNG byte arrays, and most display properties read directly from the
 * wrapped ZlpFileInfo or ZlpDirectoryInfo, so Refresh only has to raise change notifications.
 * Renaming a file goes through the Name setter, which pauses the parent view model's file watcher
 * while the file is renamed on disk.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    public sealed class NFFilePoolRowViewModel : NFViewModelLight, IDisposable
    {
        //--------------------------------------------------------------------------------------Fields (10) 

        private bool _Disposed = false;

        private bool _IsSelected;
        private bool _IsChecked;
        private bool _IsClipboardCut;

        private bool _IsExpandable;
        private bool _IsExpanded;
        /// <summary>
        /// IconImage returns these cached arrays; folder rows fill the two folder icons, file rows
        /// only the file icon.
        /// </summary>
        private byte[] _IconImageFolderOpen;
        private byte[] _IconImageFolderClosed;
        private byte[] _IconImageFile;

        /// <summary>
        /// Each constructor sets only one of these two, and the getters test _DirectoryInfo first
        /// to tell folder rows from file rows.
        /// </summary>
        private ZlpDirectoryInfo _DirectoryInfo;
        private ZlpFileInfo _FileInfo;
        private string _ParentDirectoryName = "";
        private string _TypeText = "";
        private string _Name = string.Empty;

        //--------------------------------------------------------------------------------------Constructors (3) 

        public NFFilePoolRowViewModel(NFFilePoolViewModel FilePoolViewModel,
                                      NFFilePoolRowViewModel parent, ZlpDirectoryInfo DInfo)
        {
            SelectionEvents = true;
            ParentViewModel = FilePoolViewModel;
            _DirectoryInfo = DInfo;

            Parent = parent;

            // A root directory has no parent, so ParentDirectoryName keeps its initial value for
            // it.
            if (DInfo.Parent != null)
            {
                ParentDirectoryName = DInfo.Parent.FullName;
            }

            _Name = _DirectoryInfo.Name;

            _IconImageFolderOpen = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/FolderOpen-16x16.png") as BitmapSource);
            _IconImageFolderClosed = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/16x16/FolderClosed-16x16.png") as BitmapSource);
           
            _TypeText = Strings.NFFilePoolRowViewModel_TypeText_Dateiordner;

            // Both constructors create an empty Children collection, so a newly built row, file
            // rows included, never has a null Children.
            Children = new NFObservableCollection<NFFilePoolRowViewModel>();

            // Only folder rows are marked expandable; file rows keep the default false.
            IsExpandable = true;
        }


        public NFFilePoolRowViewModel(NFFilePoolViewModel FilePoolViewModel, 
                                      NFFilePoolRowViewModel parent, ZlpFileInfo FInfo)
        {
            SelectionEvents = true;
            ParentViewModel = FilePoolViewModel;
            _FileInfo = FInfo;

            Parent = parent;
            // File rows take the parent directory from the path's directory name instead of a
            // parent info object.
            ParentDirectoryName = FInfo.DirectoryName;

            _Name = _FileInfo.Name;
            // Icon and type text are looked up by extension through the infrastructure service of
            // the owning view model, so ParentViewModel has to be assigned before these calls, as
            // the constructor does.
            _IconImageFile = _FileInfo != null ? NFImageConverter.BitmapSourceToPngByteArray(ParentViewModel.InfrastructureClientService.GetFileTypeIconImage(_FileInfo.Extension, false) as BitmapSource) : NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png") as BitmapSource); 
            _TypeText = _FileInfo != null ? ParentViewModel.InfrastructureClientService.GetFileTypeString(_FileInfo.Extension, false) : "";

            Children = new NFObservableCollection<NFFilePoolRowViewModel>();
        }
        /// <summary>
        /// Only records disposal and forwards to the base class; base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;

            base.Dispose(disposing);
        }
        //--------------------------------------------------------------------------------------Properties (19) 

        public NFFilePoolViewModel ParentViewModel { get; set; }

        public byte[] IconImage
        {
            get
            {
                if (_DirectoryInfo != null)
                {
                    // Folder rows show the open icon while expanded and the closed one otherwise;
                    // file rows always show the file icon.
                    if (!IsExpanded)
                    {
                        return _IconImageFolderClosed;
                    }
                    return _IconImageFolderOpen;
                }

                return _IconImageFile;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Renames are attempted only for file rows, with a nonblank valid name that
                // differs by more than letter case; report.txt to Report.txt is therefore ignored,
                // and a rejected value changes nothing and raises no notification.
                if (!string.IsNullOrWhiteSpace(value) &&
                    !value.Equals(_Name, StringComparison.OrdinalIgnoreCase) &&
                    _FileInfo != null &&
                    NFSystemTools.IsValidFilename(value,false,false))
                {
                    // The watcher is switched off so the rename does not reach its event handlers,
                    // then set back to its earlier state rather than forced on, whether or not the
                    // rename succeeded.
                    bool EnableRaisingEventsBackup = ParentViewModel.FileWatcher.EnableRaisingEvents;

                    ParentViewModel.FileWatcher.EnableRaisingEvents = false;

                    string Result = NFSystemTools.RenameFile(_FileInfo.FullName, value);

                    // A blank result from RenameFile counts as a failed rename, and the row keeps
                    // its old name and file.
                    if (!string.IsNullOrWhiteSpace(Result))
                    {
                        _Name = value;

                        RaisePropertyChanged("Name");

                        // The returned path becomes the new wrapped file, and icon and type text
                        // are recomputed because the extension can change, e.g. report.txt renamed
                        // to report.pdf.
                        _FileInfo = new ZlpFileInfo(Result);

                        _IconImageFile = _FileInfo != null ? NFImageConverter.BitmapSourceToPngByteArray(ParentViewModel.InfrastructureClientService.GetFileTypeIconImage(_FileInfo.Extension, false) as BitmapSource) : NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png") as BitmapSource); 
                        _TypeText =  _FileInfo != null ? ParentViewModel.InfrastructureClientService.GetFileTypeString(_FileInfo.Extension, false) : "";

                        Refresh();
                    }
                    
                    ParentViewModel.FileWatcher.EnableRaisingEvents = EnableRaisingEventsBackup;
                }
            }
        }


        public string FullName
        {
            get
            {
                if (_DirectoryInfo != null)
                {
                    return _DirectoryInfo.FullName;
                }

                return _FileInfo == null ? "" : _FileInfo.FullName;
            }
        }



        public string TypeText
        {
            get
            {
                return _TypeText;
            }
        }


        public DateTime LastWriteTime
        {
            get
            {
                if (_DirectoryInfo != null)
                {
                    return _DirectoryInfo.LastWriteTime;
                }

                // With neither info object present this returns the current time, which differs on
                // every read.
                return _FileInfo == null ? DateTime.Now : _FileInfo.LastWriteTime;
            }
        }


        public long SizeKb
        {
            get
            {
                if (_FileInfo != null)
                {
                    if (_FileInfo.Length == 0)
                    {
                        return 0;
                    }
                    // Every nonempty file gets one KB added after integer division: 1 byte gives
                    // 1, 1500 bytes gives 2, and exactly 1024 bytes also gives 2; folder rows
                    // report 0.
                    return (_FileInfo.Length / 1024) + 1;
                }
                return 0;
            }
        }

        public bool IsFile
        {
            get
            {
                return _FileInfo != null;
            }
        }


        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                // Setting the same value returns early, so it raises no notification and makes no
                // SelectionChanged call.
                if (value != _IsSelected)
                {
                    _IsSelected = value;
                    RaisePropertyChanged("IsSelected");


                    this.SelectionChanged(_IsSelected);

                }
            }
        }

        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                if (value != _IsChecked)
                {
                    _IsChecked = value;
                    RaisePropertyChanged("IsChecked");
                }
            }

        }

        public bool IsClipboardCut
        {
            get
            {
                return _IsClipboardCut;
            }
            set
            {
                if (value != _IsClipboardCut)
                {
                    _IsClipboardCut = value;
                    RaisePropertyChanged("IsClipboardCut");
                }
            }

        }

        public bool IsExpandable
        {
            get
            {
                return _IsExpandable;
            }
            set
            {
                if (value != _IsExpandable)
                {
                    _IsExpandable = value;
                    RaisePropertyChanged("IsExpandable");
                }
            }

        }

        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                if (value != _IsExpanded)
                {
                    _IsExpanded = value;
                    RaisePropertyChanged("IsExpanded");

                    // For folder rows IconImage depends on IsExpanded, so it is raised again here
                    // to swap the open and closed folder icons in the view.
                    RaisePropertyChanged("IconImage");
                }
            }
        }


        public string ParentDirectoryName
        {
            get
            {
                return _ParentDirectoryName;
            }
            set
            {
                if (value != _ParentDirectoryName)
                {
                    _ParentDirectoryName = value;
                    RaisePropertyChanged("ParentDirectoryName");
                }
            }

        }
        public NFFilePoolRowViewModel Parent { get; set; }

        public NFObservableCollection<NFFilePoolRowViewModel> Children { get; set; }

        public bool SelectionEvents { get; set; }



        //--------------------------------------------------------------------------------------Private Methods (3) 
        private void SelectionChanged(bool Selected)
        {
        }

        private void OnNewSubNode()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            Mouse.OverrideCursor = null;

        }

        private bool CanNewSubNode()
        {
            return true;
        }

        //--------------------------------------------------------------------------------------Public Methods (1) 

        public void Refresh()
        {
            // The getters read from the wrapped info objects, so raising these five names makes
            // bindings pull fresh values; FullName is not among them.
            RaisePropertyChanged("IconImage");
            RaisePropertyChanged("Name");
            RaisePropertyChanged("TypeText");
            RaisePropertyChanged("LastWriteTime");
            RaisePropertyChanged("SizeKb");
        }


        public void Refresh(ZlpDirectoryInfo DInfo)
        {
            // Only the info object is replaced; _Name, _TypeText and the cached icons keep their
            // earlier values, so Name and TypeText still show what the constructor or the last
            // rename set.
            _DirectoryInfo = DInfo;
            
            Refresh();
        }

        public void Refresh(ZlpFileInfo FInfo)
        {
            // As with the folder overload, the new file info feeds LastWriteTime, SizeKb and
            // FullName, while Name, TypeText and the file icon stay as they were.
            _FileInfo = FInfo;
            
            Refresh();
        }

        public void OnDelete()
        {
        }

        public bool CanDelete()
        {
            return true;
        }

        public override string ToString()
        {
            // The file name takes precedence over the folder name, and a row with neither reads as
            // a question mark.
            if (_FileInfo != null)
            {
                return _FileInfo.Name;
            }
            if (_DirectoryInfo != null)
            {
                return _DirectoryInfo.Name;
            }

            return "?";
        }
    }
}
