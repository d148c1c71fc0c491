/*
 * Drives a sort-choice dialog and hands the result to the query controller. The user's choices
 * live in plain boolean properties: a sort type (date, title or tag), a direction for each type
 * and, for tag sorting, a tag chosen from Tags. Initialize must run before the dialog is shown. It
 * clears the controller's previous result, refills Tags from the current tag configuration and
 * selects the first entry. OkCommand is enabled unless tag sorting is chosen without a tag. On
 * confirmation, OnOk writes an expression string, a display title and an ascending flag to the
 * controller, marks the result as accepted and closes the View.
 */
namespace Elvobex.Presentation.WPF.Module.Structures
{
    #region System

    using System;
    using System.Linq;
    using System.Windows.Input;

    #endregion

    #region Microsoft

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;

    #endregion

    #region System.ComponentModel.Composition

    using System.ComponentModel.Composition;

    #endregion

    #region Elvobex

    using Infrastructure;
    using Tools;
    using Common;

    #endregion

    /// <summary>
    /// Shared creation means every importer gets the same instance. Initialize resets the tag list
    /// and the controller but not the type and direction flags, so the last choices remain when the
    /// dialog is opened again.
    /// </summary>
    [Export(typeof (NFQuerySortItemViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFQuerySortItemViewModel : NFViewModel
    {
        #region Constructor

        /// <summary>
        ///     Constructor NFQuerySortItemViewModel()
        /// </summary>
        public NFQuerySortItemViewModel()
            : base(true)
        {
            Tags = new NFObservableCollection<NFTag>();
            // CanOk is evaluated again whenever a property it depends on raises
            // RaiseCanExecuteChanged on this command.
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Unsubscribes only on the first explicit dispose. _Disposed is set and the base is called
        /// on every path, so a second call only repeats the base dispose.
        /// </summary>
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

        #region Import

        /// <summary>
        /// Supplied by MEF composition; OnOk and Initialize dereference it without checks.
        /// </summary>
        [Import]
        public INFQueryController QueryController { get; set; }

        /// <summary>
        /// Not imported; it must be assigned before OnOk runs, because OnOk closes it.
        /// </summary>
        public INFQuerySortItemView View { get; set; }

        #endregion

        #region Public properties

        /// <summary>
        /// The type setters refresh OkCommand because CanOk depends on TypeTag. Turning
        /// TypeDateTime on while TypeTitle or TypeTag turns off in the bound view can change
        /// whether OK is allowed.
        /// </summary>
        public bool TypeDateTime
        {
            get { return _TypeDateTime; }
            set
            {
                if (_TypeDateTime != value)
                {
                    _TypeDateTime = value;
                    RaisePropertyChanged("TypeDateTime");
                    ((DelegateCommand) OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TypeTitle
        {
            get { return _TypeTitle; }
            set
            {
                if (_TypeTitle != value)
                {
                    _TypeTitle = value;
                    RaisePropertyChanged("TypeTitle");
                    ((DelegateCommand) OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TypeTag
        {
            get { return _TypeTag; }
            set
            {
                if (_TypeTag != value)
                {
                    _TypeTag = value;
                    RaisePropertyChanged("TypeTag");
                    ((DelegateCommand) OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Direction flags do not affect CanOk, so their setters only raise PropertyChanged.
        /// </summary>
        public bool DateTimeAscending
        {
            get { return _DateTimeAscending; }
            set
            {
                if (_DateTimeAscending != value)
                {
                    _DateTimeAscending = value;
                    RaisePropertyChanged("DateTimeAscending");
                }
            }
        }

        public bool DateTimeDescending
        {
            get { return _DateTimeDescending; }
            set
            {
                if (_DateTimeDescending != value)
                {
                    _DateTimeDescending = value;
                    RaisePropertyChanged("DateTimeDescending");
                }
            }
        }

        public bool TitleAscending
        {
            get { return _TitleAscending; }
            set
            {
                if (_TitleAscending != value)
                {
                    _TitleAscending = value;
                    RaisePropertyChanged("TitleAscending");
                }
            }
        }

        public bool TitleDescending
        {
            get { return _TitleDescending; }
            set
            {
                if (_TitleDescending != value)
                {
                    _TitleDescending = value;
                    RaisePropertyChanged("TitleDescending");
                }
            }
        }

        public NFObservableCollection<NFTag> Tags { get; private set; }

        /// <summary>
        /// Compares by reference, so assigning a different but equal tag still raises
        /// notifications. Refreshing OkCommand here enables OK once a tag is chosen while TypeTag
        /// is set.
        /// </summary>
        public NFTag SelectedTag
        {
            get { return _SelectedTag; }
            set
            {
                if (!ReferenceEquals(value, _SelectedTag))
                {
                    _SelectedTag = value;
                    RaisePropertyChanged("SelectedTag");
                    ((DelegateCommand) OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TagAscendingAbc
        {
            get { return _TagAscendingAbc; }
            set
            {
                if (_TagAscendingAbc != value)
                {
                    _TagAscendingAbc = value;
                    RaisePropertyChanged("TagAscendingAbc");
                }
            }
        }

        public bool TagDescendingAbc
        {
            get { return _TagDescendingAbc; }
            set
            {
                if (_TagDescendingAbc != value)
                {
                    _TagDescendingAbc = value;
                    RaisePropertyChanged("TagDescendingAbc");
                }
            }
        }

        public bool TagAscendingSortIndex
        {
            get { return _TagAscendingSortIndex; }
            set
            {
                if (_TagAscendingSortIndex != value)
                {
                    _TagAscendingSortIndex = value;
                    RaisePropertyChanged("TagAscendingSortIndex");
                }
            }
        }

        public bool TagDescendingSortIndex
        {
            get { return _TagDescendingSortIndex; }
            set
            {
                if (_TagDescendingSortIndex != value)
                {
                    _TagDescendingSortIndex = value;
                    RaisePropertyChanged("TagDescendingSortIndex");
                }
            }
        }

        public ICommand OkCommand { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the tag choices from at most the first three first-level groups. Each group adds
        /// its first tag, followed by the first tag of the second-level group at the same position,
        /// if such a group exists. For example, two first-level groups and one second-level group
        /// give F0, S0, F1. Every group used must be non-empty, because First throws on an empty
        /// sequence.
        /// </summary>
        private void FillTagClasses()
        {
            if (InfrastructureClientService.CurrentTagConfiguration != null&&InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags!=null)
            {
                var i = 0;
                foreach (var _Tags in InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags.Values)
                {
                    // The index picks the matching second-level group by position; from i == 3 on,
                    // the loop stops.
                    if (i == 0)
                    {
                        Tags.Add(_Tags.First<NFTag>());
                        if (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.Count > 0)
                        {
                            Tags.Add(InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.ElementAt(0).First());
                        }
                    }
                    else if (i == 1)
                    {
                        Tags.Add(_Tags.First<NFTag>());
                        if (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.Count > 1)
                        {
                            Tags.Add(InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.ElementAt(1).First());
                        }
                    }
                    else if (i == 2)
                    {
                        Tags.Add(_Tags.First<NFTag>());
                        if (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.Count > 2)
                        {
                            Tags.Add(InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.ElementAt(2).First());
                        }
                    }
                    else
                    {
                        break;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// The branches are checked in the order date, title, tag, so only the first type flag that
        /// is set takes effect. For date and title, only the ascending flag is read: when it is
        /// false, the descending expression is written even if the descending flag is false too.
        /// </summary>
        private void OnOk()
        {
            if (TypeDateTime)
            {
                QueryController.QuerySortItemAscending = DateTimeAscending;

                if (DateTimeAscending)
                {
                    // Produces "referencedon$$$ASC"; the field name, "$$$" and the direction form
                    // the expression the controller receives.
                    QueryController.QuerySortItemExpression = String.Format("{0}$$$ASC", "referencedon");
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Datum_aufsteigend);
                }
                else
                {
                    QueryController.QuerySortItemExpression = String.Format("{0}$$$DESC", "referencedon");
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Datum_absteigend);
                }
            }
            else if (TypeTitle)
            {
                QueryController.QuerySortItemAscending = TitleAscending;

                if (TitleAscending)
                {
                    QueryController.QuerySortItemExpression = String.Format("{0}$$$ASC", "title");
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Titel_aufsteigend);
                }
                else
                {
                    QueryController.QuerySortItemExpression = String.Format("{0}$$$DESC", "title");
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Titel_absteigend);
                }
            }
            else if (TypeTag)
            {
                // If none of the four tag direction flags is set, no expression or title is
                // written. The controller then keeps the empty strings set by Initialize, but
                // QuerySortItemOk still becomes true below.
                QueryController.QuerySortItemAscending = TagAscendingAbc || TagAscendingSortIndex;

                if (TagAscendingAbc)
                {
                    // SelectedTag is non-null here only because CanOk blocks OK when TypeTag is
                    // set without a tag. The result looks like "__tag_abc:$$$<Context>$$$ASC".
                    QueryController.QuerySortItemExpression = String.Format("{0}$$${1}$$$ASC", "__tag_abc:", SelectedTag.Context);
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Schlagwort___0___aufsteigend__alphabetisch_, SelectedTag.Title);
                }
                else if (TagDescendingAbc)
                {
                    QueryController.QuerySortItemExpression = String.Format("{0}$$${1}$$$DESC", "__tag_abc:", SelectedTag.Context);
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Schlagwort___0___absteigend__alphabetisch_, SelectedTag.Title);
                }
                else if (TagAscendingSortIndex)
                {
                    // Same layout as the alphabetical case, with the "__sortindex:" prefix; the
                    // title text names it the order-based variant.
                    QueryController.QuerySortItemExpression = String.Format("{0}$$${1}$$$ASC", "__sortindex:", SelectedTag.Context);
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Schlagwort___0___aufsteigend__Reihenfolge_, SelectedTag.Title);
                }
                else if (TagDescendingSortIndex)
                {
                    QueryController.QuerySortItemExpression = String.Format("{0}$$${1}$$$DESC", "__sortindex:", SelectedTag.Context);
                    QueryController.QuerySortItemTitle = String.Format(Strings.NFQuerySortItemViewModel_OnOk_Schlagwort___0___absteigend__Reihenfolge_, SelectedTag.Title);
                }
            }

            // Set after the branches, so the caller can tell a confirmed dialog from one closed
            // another way, which leaves the false set by Initialize.
            QueryController.QuerySortItemOk = true;

            View.Close();
        }

        /// <summary>
        /// The only rule for OK: tag sorting needs a selected tag; date or title sorting is always
        /// allowed.
        /// </summary>
        private bool CanOk()
        {
            if ((TypeTag && SelectedTag == null))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Order matters here. The controller's result is reset first, so a dialog closed without
        /// OK reports false with empty strings. SelectedTag is nulled before Tags is refilled, so
        /// no stale tag is kept. Then the first new tag is selected, or null when the list is
        /// empty.
        /// </summary>
        public void Initialize()
        {
            // The wait cursor is shown while the tag list is built and is cleared at the end.
            Mouse.OverrideCursor = Cursors.Wait;
           
            QueryController.QuerySortItemOk = false;

            QueryController.QuerySortItemExpression = "";
            QueryController.QuerySortItemTitle = "";

            Tags.Clear();
            SelectedTag = null;
            FillTagClasses();
            SelectedTag = Tags.FirstOrDefault();
            GetSettings();

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Called by Initialize, but loads nothing here.
        /// </summary>
        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
        }

        #endregion

        #region Variables

        private bool _Disposed;
        private bool _TypeTitle;
        private bool _TypeTag;
        /// <summary>
        /// Defaults: sort by date ascending, with title ascending and alphabetical tag ascending
        /// preselected for when the type changes.
        /// </summary>
        private bool _TypeDateTime = true;
        private bool _DateTimeAscending = true;
        private bool _DateTimeDescending;
        private bool _TitleAscending = true;
        private bool _TitleDescending;
        private NFTag _SelectedTag;
        private bool _TagAscendingAbc = true;
        private bool _TagDescendingAbc;
        private bool _TagAscendingSortIndex;
        private bool _TagDescendingSortIndex;

        #endregion

        #region Public string methods

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

    }
}
