/*
 * Declares, inside the NFTextEditorViewUserControl class, a private enum listing three modes for
 * displaying fields.
 */
#region usingディレクティブ

using System.IO;
using System.Windows;
using Microsoft.Win32;
using TXTextControl;
using TXTextControl.DocumentServer;
using TXTextControl.DocumentServer.Fields;
using TXTextControl.DocumentServer.Tables;
using TXTextControl.WPF.Controls;
using TXTextControl.DocumentServer.PageSetup.Printing;
using System.Drawing.Printing;
using System.Collections.Concurrent;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using TXTextControl;
using TXTextControl.DocumentServer.Fields;
using System.Windows.Threading;
using TXTextControl.DocumentServer;
using Microsoft.Practices.ServiceLocation;
using Path = System.IO.Path;

#endregion

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    public partial class NFTextEditorViewUserControl : UserControl
    {
        /// <summary>
        /// Being private and nested, this enum can be named only by code of
        /// NFTextEditorViewUserControl.
        /// </summary>
        private enum FieldDisplayMode
        {
            /// <summary>
            /// With no explicit values, this member is 0, so a field of this enum type that is
            /// never assigned holds ShowFieldText.
            /// </summary>
            ShowFieldText,
            ShowFieldCodes,
            PreviewFields
        }
    }
}
