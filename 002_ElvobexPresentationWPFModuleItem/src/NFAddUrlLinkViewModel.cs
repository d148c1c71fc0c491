/*
 * Backs a shared dialog that turns a typed URL and optional title into a silent attachment request
 * of the Http type. Each change to Url re-checks the OK command, which needs a non-blank URL. OnOk
 * closes the view, then publishes an NFExtendedAttachmentInfo tied to the active item's engine,
 * repository and project and to the selected tree node. Initialize resets both fields, because the
 * single shared instance keeps them between showings.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Tools;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.Items
{
    [Export(typeof(NFAddUrlLinkViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFAddUrlLinkViewModel : NFViewModel
    {
        #region Private Properties

        /// <summary>
        /// Guards the unsubscribe step so it runs once, even though Dispose may be called again and
        /// always forwards to the base.
        /// </summary>
        private bool _Disposed = false;
        private string _Url = "";
        private string _TitleText = "";

        #endregion

        #region Construction and Disposing

        public NFAddUrlLinkViewModel() : base(true)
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

        public INFAddUrlLinkView View { get; set; }

        public string Title
        {
            get { return Strings.NFAddUrlLinkViewModel_Title_URL_Link_hinzufügen; }
        }

        public string Url
        {
            get { return _Url; }
            set
            {
                // Skipping equal values avoids redundant PropertyChanged events;
                // RaiseCanExecuteChanged makes bound buttons re-query CanOk.
                if (_Url != value)
                {
                    _Url = value;
                    RaisePropertyChanged("Url");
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
            SaveSettings();
            // Closing before publishing means the dialog is gone by the time the attachment event
            // reaches its subscribers.
            View.Close();
            
            DateTime? nowForAttachments = DateTime.Now;
            // The date is dropped only when the AutoDateTimeForCommentItems setting reads false;
            // otherwise the current local time is stored.
            if (!SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
            {
                nowForAttachments = null;
            }

            NFAttachmentType attachType = Common.NFAttachmentType.Http;

            // All context values are read from the active view models when OK runs. A blank
            // TitleText falls back to the URL itself, so a URL with title "  " is also the
            // attachment's title.
            var info = new NFExtendedAttachmentInfo
                           {
                               EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                               RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                               ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                               SourceUri = Url,
                               SourceType = "",
                               Title = string.IsNullOrWhiteSpace(TitleText) ? Url : TitleText,
                               Type = attachType,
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
            // The URL is neither trimmed nor checked for format; any text with a non-whitespace
            // character enables OK.
            return !string.IsNullOrWhiteSpace(Url);
        }

        #endregion

        #region Initialize

        public void Initialize()
        {
            // Resetting through the setters clears the fields, notifies the bindings and disables
            // OK until a URL is typed.
            Url = "";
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
