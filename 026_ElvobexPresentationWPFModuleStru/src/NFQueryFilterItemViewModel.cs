/*
 * Builds one query filter item in a dialog. The user picks one of three filter kinds, date, title
 * or tag, through radio-button properties, then an operator and a value for that kind. Initialize
 * clears the shared query controller's result fields and rebuilds the tag class list from the
 * current tag configuration; selecting a tag class refills its list of values. Each property
 * change that can affect CanOk raises CanExecuteChanged on OkCommand. OnOk encodes the choice as
 * "field$$$operator$$$value" in QueryFilterItemExpression, writes display text to
 * QueryFilterItemTitle, sets QueryFilterItemOk and closes the view, so callers read the results
 * from the controller afterwards.
 */
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    ///<summary>
    ///ViewModel for NFQueryFilterItemView.xaml.
    ///</summary>
    [Export(typeof(NFQueryFilterItemViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFQueryFilterItemViewModel : NFViewModel
    {
        #region private variables

        /// <summary>
        /// Makes repeated Dispose calls unsubscribe only once; base.Dispose still runs on every
        /// call.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Filter-kind flags bound to radio buttons; the dialog opens on the tag kind. OnOk and
        /// CanOk test them in the order date, title, tag, so if several were true the first one
        /// wins.
        /// </summary>
        private bool _TypeDateTime = false;
        private bool _TypeTitle = false;
        private bool _TypeTag = true;

        /// <summary>
        /// Date operator flags; the first true one in OnOk's order is used, with equality as the
        /// default.
        /// </summary>
        private bool _DateTimeIsEqual = true;
        private bool _DateTimeOlderThan = false;
        private bool _DateTimeNewerThan = false;
        private bool _DateTimeIsNull = false;

        private DateTime? _DateTimeValue = null;

        /// <summary>
        /// Title operator flags, also read in OnOk's order, with equality as the default.
        /// </summary>
        private bool _TitleIsEqual = true;
        private bool _TitleStartsWith = false;
        private bool _TitleEndsWith = false;
        private bool _TitleContains = false;
        private bool _TitleIsEmpty = false;

        private string _TitleExpression = "";

        private NFTag _SelectedTag = null;
        private NFTag _SelectedTagValue = null;

        #endregion //private variables

        #region constructor

        ///<summary>
        ///Constructor.
        ///</summary>
        public NFQueryFilterItemViewModel()
            : base(true)
        {
            Tags = new NFObservableCollection<NFTag>();
            TagValues = new NFObservableCollection<NFTag>();

            // CanOk depends on nearly every property below, so their setters raise
            // CanExecuteChanged.
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        #endregion //constructor

        #region event

        #endregion //event

        #region dispose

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

        #endregion //dispose

        #region MEF import

        #region Controllers

        [Import]
        public INFQueryController QueryController { get; set; }

        #endregion //Controllers

        #endregion //MEF import

        #region public properties

        public INFQueryFilterItemView View { get; set; }

        #region radio buttons

        /// <summary>
        /// Switching the kind changes which branch CanOk evaluates, so the command is told to
        /// re-check.
        /// </summary>
        public bool TypeDateTime
        {
            get
            {
                return _TypeDateTime;
            }
            set
            {
                if (_TypeDateTime != value)
                {
                    _TypeDateTime = value;
                    RaisePropertyChanged("TypeDateTime");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TypeTitle
        {
            get
            {
                return _TypeTitle;
            }
            set
            {
                if (_TypeTitle != value)
                {
                    _TypeTitle = value;
                    RaisePropertyChanged("TypeTitle");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TypeTag
        {
            get
            {
                return _TypeTag;
            }
            set
            {
                if (_TypeTag != value)
                {
                    _TypeTag = value;
                    RaisePropertyChanged("TypeTag");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        #endregion radio buttons

        #region DateTime

        public bool DateTimeIsEqual
        {
            get
            {
                return _DateTimeIsEqual;
            }
            set
            {
                if (_DateTimeIsEqual != value)
                {
                    _DateTimeIsEqual = value;
                    RaisePropertyChanged("DateTimeIsEqual");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool DateTimeOlderThan
        {
            get
            {
                return _DateTimeOlderThan;
            }
            set
            {
                if (_DateTimeOlderThan != value)
                {
                    _DateTimeOlderThan = value;
                    RaisePropertyChanged("DateTimeOlderThan");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool DateTimeNewerThan
        {
            get
            {
                return _DateTimeNewerThan;
            }
            set
            {
                if (_DateTimeNewerThan != value)
                {
                    _DateTimeNewerThan = value;
                    RaisePropertyChanged("DateTimeNewerThan");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool DateTimeIsNull
        {
            get
            {
                return _DateTimeIsNull;
            }
            set
            {
                if (_DateTimeIsNull != value)
                {
                    _DateTimeIsNull = value;
                    RaisePropertyChanged("DateTimeIsNull");

                    // Choosing the null test clears any entered date, so CanOk passes without a
                    // value and OnOk writes NULL as the value.
                    if (_DateTimeIsNull)
                    {
                        DateTimeValue = null;
                    }

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public DateTime? DateTimeValue
        {
            get
            {
                return _DateTimeValue;
            }
            set
            {
                // DateTime? compares by HasValue and value, so setting null twice raises no
                // notification.
                if (value != _DateTimeValue)
                {
                    _DateTimeValue = value;
                    RaisePropertyChanged("DateTimeValue");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        #endregion //DateTime

        #region Title

        public bool TitleIsEqual
        {
            get
            {
                return _TitleIsEqual;
            }
            set
            {
                if (_TitleIsEqual != value)
                {
                    _TitleIsEqual = value;
                    RaisePropertyChanged("TitleIsEqual");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TitleStartsWith
        {
            get
            {
                return _TitleStartsWith;
            }
            set
            {
                if (_TitleStartsWith != value)
                {
                    _TitleStartsWith = value;
                    RaisePropertyChanged("TitleStartsWith");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TitleEndsWith
        {
            get
            {
                return _TitleEndsWith;
            }
            set
            {
                if (_TitleEndsWith != value)
                {
                    _TitleEndsWith = value;
                    RaisePropertyChanged("TitleEndsWith");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TitleContains
        {
            get
            {
                return _TitleContains;
            }
            set
            {
                if (_TitleContains != value)
                {
                    _TitleContains = value;
                    RaisePropertyChanged("TitleContains");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public bool TitleIsEmpty
        {
            get
            {
                return _TitleIsEmpty;
            }
            set
            {
                if (_TitleIsEmpty != value)
                {
                    _TitleIsEmpty = value;
                    RaisePropertyChanged("TitleIsEmpty");

                    // Choosing the empty test clears the typed text, so CanOk passes without an
                    // expression.
                    if (_TitleIsEmpty)
                    {
                        TitleExpression = "";
                    }

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public string TitleExpression
        {
            get
            {
                return _TitleExpression;
            }
            set
            {
                if (_TitleExpression != value)
                {
                    _TitleExpression = value;
                    RaisePropertyChanged("TitleExpression");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        #endregion //Title

        #region Tag

        public NFObservableCollection<NFTag> Tags { get; private set; }
        /// <summary>
        /// Changing the class rebuilds TagValues and selects its first entry. For a non-null class
        /// the list always ends with an added placeholder entry, so a value is always selected; for
        /// null the list is empty, SelectedTagValue becomes null and OK stays off in tag mode.
        /// </summary>
        public NFTag SelectedTag
        {
            get
            {
                return _SelectedTag;
            }
            set
            {
                if (value != _SelectedTag)
                {
                    _SelectedTag = value;
                    RaisePropertyChanged("SelectedTag");

                    FillTagValues(_SelectedTag);
                    SelectedTagValue = TagValues.FirstOrDefault();
                }
            }
        }

        public NFObservableCollection<NFTag> TagValues { get; private set; }
        public NFTag SelectedTagValue
        {
            get
            {
                return _SelectedTagValue;
            }
            set
            {
                if (value != _SelectedTagValue)
                {
                    _SelectedTagValue = value;
                    RaisePropertyChanged("SelectedTagValue");

                    ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
                }
            }
        }

        #endregion //Tag

        public ICommand OkCommand { get; private set; }

        #endregion //public properties

        #region private methods

        /// <summary>
        /// Builds the class list by interleaving levels: for each of the first three first-level
        /// lists it adds that list's first tag, then the first tag of the second-level list at the
        /// same index if one exists. For example, 2 first-level and 3 second-level lists give F0,
        /// S0, F1, S1, and the third second-level list is not used.
        /// </summary>
        private void FillTagClasses()
        {
            if ((InfrastructureClientService.CurrentTagConfiguration != null) && (InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags != null))
            {
                int classCount = 0;
                foreach (IList<NFTag> tags in InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags.Values)
                {
                    if (classCount == 0)
                    {
                        Tags.Add(tags.First());

                        if (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.Count > 0)
                        {
                            Tags.Add(InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.ElementAt(0).First());
                        }
                    }
                    else if (classCount == 1)
                    {
                        Tags.Add(tags.First());

                        if (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.Count > 1)
                        {
                            Tags.Add(InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.ElementAt(1).First());
                        }
                    }
                    else if (classCount == 2)
                    {
                        Tags.Add(tags.First());

                        if (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.Count > 2)
                        {
                            Tags.Add(InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values.ElementAt(2).First());
                        }
                    }
                    else
                    {
                        // Only three first-level classes are ever offered; the loop stops at the
                        // fourth.
                        break;
                    }

                    classCount += 1;
                }
            }
        }

        /// <summary>
        /// Fills TagValues for one class by finding the tag list whose first entry has the class's
        /// title, searching first-level lists before second-level ones, and copying that whole
        /// list, including its first entry. It then appends a placeholder value.
        /// </summary>
        private void FillTagValues(NFTag TagForClass)
        {
            // Cleared before the null check, so a null class leaves the value list empty.
            TagValues.Clear();

            if (TagForClass == null)
            {
                return;
            }

            if ((InfrastructureClientService.CurrentTagConfiguration != null) && (InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags != null))
            {
                foreach (IList<NFTag> tags in InfrastructureClientService.CurrentTagConfiguration.FirstLevelTags.Values)
                {
                    // InvariantCulture comparison is case-sensitive, so titles must match exactly
                    // apart from culture rules; the first matching list wins.
                    if (tags.First().Title.Equals(TagForClass.Title, StringComparison.InvariantCulture))
                    {
                        foreach (NFTag tem in tags)
                        {
                            TagValues.Add(tem);
                        }
                        break;
                    }
                }
            }

            // Second-level lists are searched only when no first-level list matched.
            if (!TagValues.Any() && (InfrastructureClientService.CurrentTagConfiguration != null) && (InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags != null))
            {
                foreach (IList<NFTag> tags in InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.Values)
                {
                    if (tags.First().Title.Equals(TagForClass.Title, StringComparison.InvariantCulture))
                    {
                        foreach (NFTag tem in tags)
                        {
                            TagValues.Add(tem);
                        }
                        break;
                    }
                }
            }

            // Placeholder entry with an empty id. It carries the class title, a resource text as
            // its value and the class id as ContextValue, and it sorts after the found values; for
            // example, 4 found values give it SortIndex 5.
            NFTag tag = NFTag.GetInstance(System.Guid.Empty);
            tag.Id = System.Guid.Empty;
            tag.Title = TagForClass.Title;
            tag.ValueString = Strings.NFQueryFilterItemViewModel_FillTagValues__Ohne_Auswahl_;
            tag.ContextValue = TagForClass.Id.ToString();
            tag.SortIndex = TagValues.Count + 1;

            TagValues.Add(tag);
        }

        #region commands

        /// <summary>
        /// Each branch writes a machine expression and a localized title for the same choice; the
        /// expression fields are joined with a literal "$$$" separator.
        /// </summary>
        private void OnOk()
        {
            if (TypeDateTime)
            {
                // Equality is used only when a date is present; otherwise the operators that
                // follow are checked.
                if (DateTimeIsEqual && DateTimeValue.HasValue)
                {
                    // The expression holds the full DateTime string in the current culture, while
                    // the display text uses the short date pattern "d".
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "referencedon", "=", DateTimeValue.Value.ToString());
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Datum_ist__0_, DateTimeValue.Value.ToString("d"));
                }
                else if (DateTimeOlderThan)
                {
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "referencedon", "<", DateTimeValue.ToString());
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Datum_älter_als__0_, DateTimeValue.Value.ToString("d"));
                }
                else if (DateTimeNewerThan)
                {
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "referencedon", ">", DateTimeValue.ToString());
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Datum_neuer_als__0_, DateTimeValue.Value.ToString("d"));
                }
                else if (DateTimeIsNull)
                {
                    // The literal NULL takes the value's place in the expression when testing for
                    // a missing date.
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "referencedon", "=", "NULL");
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Datum_ist_leer);
                }
            }
            else if (TypeTitle)
            {
                if (TitleIsEqual)
                {
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "title", "=", TitleExpression);
                    // Only the display text is shortened: an expression longer than 40 characters
                    // is cut to its first 40 plus "...", while the stored expression keeps the
                    // full text.
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Titel_ist___0__, TitleExpression.Length > 40 ? TitleExpression.Substring(0, 40) + "..." : TitleExpression);
                }
                else if (TitleStartsWith)
                {
                    // "[" marks starts-with, as "]" and "#" below mark ends-with and contains.
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "title", "[", TitleExpression);
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Titel_beginnt_mit___0__, TitleExpression.Length > 40 ? TitleExpression.Substring(0, 40) + "..." : TitleExpression);
                }
                else if (TitleEndsWith)
                {
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "title", "]", TitleExpression);
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Titel_endet_mit___0__, TitleExpression.Length > 40 ? TitleExpression.Substring(0, 40) + "..." : TitleExpression);
                }
                else if (TitleContains)
                {
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "title", "#", TitleExpression);
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Titel_enthält___0__, TitleExpression.Length > 40 ? TitleExpression.Substring(0, 40) + "..." : TitleExpression);
                }
                else if (TitleIsEmpty)
                {
                    // The empty test is encoded as equality with an empty value.
                    QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "title", "=", "");
                    QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Titel_ist_leer);
                }
            }
            else if (TypeTag)
            {
                // For tags the middle field carries the selected class's Context, and the value
                // field carries the chosen value's ValueString.
                QueryController.QueryFilterItemExpression = string.Format("{0}$$${1}$$${2}", "tag", SelectedTag.Context, SelectedTagValue.ValueString);
                QueryController.QueryFilterItemTitle = string.Format(Strings.NFQueryFilterItemViewModel_OnOk_Schlagwort___0___ist_gleich___1__, SelectedTag.Title, SelectedTagValue.ValueString);
            }

            // Set after the expression and title, so a caller seeing true also sees them filled;
            // if no inner branch matched, both stay as Initialize left them, empty.
            QueryController.QueryFilterItemOk = true;

            View.Close();
        }

        /// <summary>
        /// Mirrors OnOk's kind order. For example, in date mode with no date and the null test off,
        /// the result is false; in title mode with only spaces typed, it is false unless the empty
        /// test is chosen.
        /// </summary>
        private bool CanOk()
        {
            if (TypeDateTime)
            {
                return (DateTimeIsNull || DateTimeValue.HasValue);
            }
            else if (TypeTitle)
            {
                return (TitleIsEmpty || !string.IsNullOrWhiteSpace(TitleExpression));
            }
            else if (TypeTag)
            {
                return (SelectedTagValue != null);
            }

            // With no kind selected, OK stays disabled.
            return false;
        }

        #endregion //commands

        #endregion //private methods

        #region public methods

        public void Initialize()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Resets the controller's result fields so that closing without OK reports no filter
            // and empty text.
            QueryController.QueryFilterItemOk = false;
            QueryController.QueryFilterItemExpression = "";
            QueryController.QueryFilterItemTitle = "";

            Tags.Clear();
            TagValues.Clear();

            // Clearing the selection first makes the later assignment differ from the current
            // value, so the SelectedTag setter runs and fills TagValues even if the same class is
            // picked again.
            SelectedTag = null;
            SelectedTagValue = null;

            FillTagClasses();

            // Selecting the first class also fills its values and selects the first one through
            // the setter; with no classes both selections stay null.
            SelectedTag = Tags.FirstOrDefault();

            GetSettings();

            Mouse.OverrideCursor = null;
        }

        #region settings

        /// <summary>
        /// This dialog persists no settings, so both overrides are empty.
        /// </summary>
        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
        }

        #endregion //settings

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion //public methods
    }
}
