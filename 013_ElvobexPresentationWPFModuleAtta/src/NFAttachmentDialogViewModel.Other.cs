using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// The other half of the attachment dialog's view model, written from its callers in NFAttachmentDialogViewModel.cs:
    /// its commands, and the nodes checked in the open project's structure as the dialog's targets.
    /// </summary>
    [Export]
    public sealed partial class NFAttachmentDialogViewModel
    {
        private double _leftSideWidth;
        private double _rightTopSideHeight;
        private bool _hasLastSelections;

        public NFAttachmentDialogViewModel()
        {
            ProjectController = base.ProjectController;
            AttachmentController = ProjectController?.AttachmentController;
            RelationColumnNames = new ObservableCollection<string>();

            NotImplementedCommand = new DelegateCommand(() => { }, CanNotImplementedCommand);
            LoadLastSelectionsCommand = new DelegateCommand<object>(LoadLastSelectionsCommandHandler, n => CanLoadLastSelectionsCommand());
            LoadSavedSelectionsCommand = new DelegateCommand<NFStructureNode>(LoadSavedSelectionsCommandHandler, n => CanLoadSavedSelectionsCommand());
            UnselectAllCommand = new DelegateCommand(UnselectAllCommandHandler, CanUnselectAllCommand);
            AttachCommand = new DelegateCommand(AttachCommandHandler, CanAttachCommand);
            CancelCommand = new DelegateCommand<object>(CancelCommandHandler, n => CanCancelCommand());
            HelpCommand = new DelegateCommand(OnHelp, CanHelpCommand);
        }

        /// <summary>
        /// Whether the last ValidateAll found the dialog's input complete.
        /// </summary>
        private sealed class NFValidationResults
        {
            public bool IsValid { get; set; }
        }

        private NFValidationResults ValidationResults { get; set; } = new NFValidationResults();

        /// <summary>
        /// The attachment handed to the dialog, and a target node checked in the structure (or given with it); a note
        /// says which is missing.
        /// </summary>
        private void ValidateAll()
        {
            ValidationResults = new NFValidationResults { IsValid = AttachmentController?.AttachmentInfoForDialog != null && HasSelection() };
            if (!ValidationResults.IsValid)
            {
                InfrastructureClientService.ShowMessageBox(Strings.NFAttachmentController_AttachSilent_Es_ist_kein_Strukturpunkt_selektiert_,
                    Strings.NFAttachmentController_ShowAttachmentDialog_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
            }
        }

        private sealed class NFTargetInfo
        {
            public NFExtendedAttachmentInfo Info { get; set; }
            public string ColumnName => Info.RelationColumnName;
            public bool HasValues => Info.ParentTreeNodes.Any() || Info.AttachToNode != null;
        }

        /// <summary>
        /// A copy of the attachment handed to the dialog, with the dialog's title, reference date and note, attached to
        /// the nodes checked in the structure where there are any.
        /// </summary>
        private NFTargetInfo BuildTargetInfo()
        {
            NFExtendedAttachmentInfo Info = new NFExtendedAttachmentInfo(AttachmentController.AttachmentInfoForDialog);
            Info.AttachToNode = AttachmentController.AttachmentInfoForDialog.AttachToNode;
            if (CheckedNodes.Any())
            {
                Info.ParentTreeNodes = CheckedNodes.ToList();
            }
            Info.Title = Title;
            Info.ReferenceDate = ReferenceDate;
            Info.CreateRelationColumnOnDemmand = CreateRelationColumnsOnDemmand;
            Info.AttachToDefaultRelationColumn = AttachToDefaultRelationColumn;
            if (!string.IsNullOrWhiteSpace(Annotation))
            {
                Info.AnnotationText = Annotation;
                Info.AnnotationSourceMimeType = "text/plain";
            }
            return new NFTargetInfo { Info = Info };
        }

        /// <summary>
        /// The attachment handed to the dialog is shown by its source (as its publisher put it) and reference date.
        /// </summary>
        private void UpdateDocumentInfo()
        {
            NFExtendedAttachmentInfo Info = AttachmentController?.AttachmentInfoForDialog;
            DocumentName = Info?.SourceUri;
            ReferenceDate = Info?.ReferenceDate;
        }

        private string DefaultRelationColumnName => RelationColumnNames.FirstOrDefault();

        private IList<NFTreeNodeViewModel> CheckedNodes => (IList<NFTreeNodeViewModel>)ProjectStructureViewModel?.CheckedNodes ?? new List<NFTreeNodeViewModel>();

        private bool HasSelection()
        {
            NFExtendedAttachmentInfo Info = AttachmentController?.AttachmentInfoForDialog;
            return CheckedNodes.Any() || (Info != null && (Info.ParentTreeNodes.Any() || Info.AttachToNode != null));
        }

        private void ClearNodeSelection()
        {
            ProjectStructureViewModel?.UnCheckAll();
            View?.ClearCheckedNodesList();
        }

        /// <summary>
        /// What the attach came to: the dialog closes once it is done.
        /// </summary>
        private void HandleResult(NFSaveResult Result)
        {
            if (Result == NFSaveResult.Ok)
            {
                View.Close();
            }
        }

        private double GetLeftSideWidth() => _leftSideWidth;

        private double GetRightTopSideHeight() => _rightTopSideHeight;
    }
}
