// Stand-in for the Windows API Code Pack (not served by any registry): the open dialog picks a
// folder through the Windows Forms folder browser, or a file through the Windows Forms open
// dialog, with the settings the callers give it.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>The start folder used when InitialDirectory is not set.</summary>
        public string DefaultDirectory { get; set; }

        public bool RestoreDirectory { get; set; }

        public bool IsFolderPicker { get; set; }

        /// <summary>The Windows Forms dialogs show file system items only.</summary>
        public bool AllowNonFileSystemItems { get; set; }

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            string start = string.IsNullOrEmpty(InitialDirectory) ? DefaultDirectory : InitialDirectory;
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = start ?? "" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                }
            }
            else
            {
                using (var dialog = new OpenFileDialog { Title = Title, InitialDirectory = start, RestoreDirectory = RestoreDirectory })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }

        public void Dispose()
        {
        }
    }
}
