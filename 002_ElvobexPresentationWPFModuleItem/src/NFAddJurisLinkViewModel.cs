/*
 * Backs a shared dialog that turns a document id and optional title into an attachment request.
 * Each change to DocumentId re-checks the OK command, which stays enabled only while the id is not
 * blank. OnOk closes the view, then publishes an NFExtendedAttachmentInfo built from the active
 * item, project and selected tree node. Since one exported instance is reused, Initialize clears
 * the previous values before each showing.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items
{
    [Export(typeof(NFAddJurisLinkViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFAddJurisLinkViewModel : NFViewModel
    {
        #region Private Properties

        /// <summary>
        /// Set after the first Dispose so that unsubscribing happens at most once, while
        /// base.Dispose still runs on every call.
        /// </summary>
        private bool _Disposed = false;
        private string _DocumentId = "";
        private string _TitleText = "";

        #endregion

        #region Construction and Disposing

        public NFAddJurisLinkViewModel() : base(true)
        {
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region Public Properties

        public INFAddJurisLinkView View { get; set; }

        public string Title
        {
            get { return Strings.NFAddJurisLinkViewModel_Title_juris_Dokument_ID_als_Verweis_hinzufügen; }
        }

        public string DocumentId
        {
            get { return _DocumentId; }
            set
            {
                // The equality check avoids needless notifications; RaiseCanExecuteChanged makes
                // bound buttons ask CanOk again after each real change.
                if (_DocumentId != value)
                {
                    _DocumentId = value;
                    RaisePropertyChanged("DocumentId");
                    ((DelegateCommand) OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public string TitleText
        {
            get { return _TitleText; }
            set
            {
                if (_TitleText != value)
                {
                    _TitleText = value;
                    RaisePropertyChanged("TitleText");
                }
            }
        }

        public System.Windows.Input.ICommand OkCommand { get; private set; }

        #endregion

        #region Private Methods

        private void OnOk()
        {
            // The view closes first, so the dialog is already gone when the attachment event is
            // published.
            SaveSettings();
            View.Close();
            
            // ReferenceDate gets the current local time unless the AutoDateTimeForCommentItems
            // setting reads false, in which case it stays null.
            DateTime? nowForAttachments = DateTime.Now;
            if (!SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
            {
                nowForAttachments = null;
            }

            // Engine, repository, project and parent node come from the active view models at the
            // moment OK runs. A blank TitleText makes the title the fixed prefix plus the id, so
            // id 4711 with title "  " gives the prefix followed by 4711.
            var info = new NFExtendedAttachmentInfo
                           {
                               EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                               RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                               ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                               SourceUri = DocumentId,
                               SourceType = "",
                               Title = string.IsNullOrWhiteSpace(TitleText) ? "juris DOC-ID: " + DocumentId : TitleText,
                               Type = Common.NFAttachmentType.JurisOnline,
                               TargetType = Common.NFAttachmentTargetType.Document,
                               ReferenceDate = nowForAttachments,
                               AttachToDefaultRelationColumn = true,
                               ParentTreeNodes =
                                   new[]
                                   {
                                       InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel
                                   }.ToList()
                           };

            EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(info);
        }

        private bool CanOk()
        {
            // The id is not trimmed: " 42 " enables OK and is used as is for SourceUri and the
            // fallback title.
            return !string.IsNullOrWhiteSpace(DocumentId);
        }

        #endregion

        #region Initialize

        public void Initialize()
        {
            // Going through the setters raises change notifications and re-checks OK, so a
            // reopened dialog starts empty with OK disabled.
            DocumentId = "";
            TitleText = "";
            GetSettings();
        }

        #endregion

        #region INFViewModel Members

        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
