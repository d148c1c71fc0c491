#region usingディレクティブ

using Elvobex.Commonclass;
using Elvobex.Resource.Lib.Language;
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
using Elvobex.Domain.DomainModel.Bcd;
using Elvobex.Domain.DomainModel.Business;
using System.Collections.Concurrent;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using TXTextControl;
using TXTextControl.DocumentServer.Fields;
using System.Windows.Threading;
using Elvobex.Domain.DomainModel.UserManagement;
using Elvobex.Resource.Lib.Language;
using Elvobex.Commonclass;
using TXTextControl.DocumentServer;
using Elvobex.Commonclass.Communication10_4;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Domain.DomainModel.Base;
using Elvobex.Domain.DomainModel;
using Elvobex.Domain.DomainModel.Workspace_Context.DBSchema;
using Elvobex.Domain.DomainModel.Workspace_Context;
using Elvobex.Domain.DomainModel.Version_Context;
using Elvobex.Domain.DomainModel.Version_Context.DBSchema;
using Elvobex.Domain.DomainModel.Base.DbSchema;
using Elvobex.Domain.DomainModel.Base.Work;
using Elvobex.Sra.DomainModel;
using Elvobex.Sra.DomainModel.DBSchema;
using Elvobex.Domain.DomainModel.Functions.CopyPaste;
using Elvobex.Domain.DomainModel.CompPosition;
using Elvobex.Domain.DomainModel.CompPosition.DBSchema;
using Elvobex.Domain.DomainModel.Workspace_Context.Functions;
using Elvobex.Domain.DomainModel.Business.DBSchema;
using Elvobex.Presentation.WPF.InfrastructureTopLevelShare10_8.Module;
using Elvobex.Refer.ServiceClients.Ivx_Service_Reference_V6;
using Path = System.IO.Path;

#endregion

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    public partial class NFTextEditorViewUserControl : UserControl
    {
        /// <summary>
        /// Selects one of three ways merge fields are shown in the editor. Only the enum is
        /// declared here, so nothing in this code sets a default or fixes how a mode is applied.
        /// </summary>
        private enum FieldDisplayMode
        {
            /// <summary>
            /// Shows each merge field as its text.
            /// </summary>
            ShowFieldText,
            /// <summary>
            /// Shows each merge field as its field code.
            /// </summary>
            ShowFieldCodes,
            /// <summary>
            /// Shows a preview with the filled-in values in place of the merge fields.
            /// </summary>
            PreviewFields
        }
    }
}
