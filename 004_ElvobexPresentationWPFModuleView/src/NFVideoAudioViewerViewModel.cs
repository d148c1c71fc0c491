/*
 * Holds the playback flag and a start/end selection for an audio or video viewer as one shared MEF
 * export. Start and end are stored as separate hour, minute and second parts. The composite
 * StartTime and EndTime properties are rebuilt from these parts and written back through them, so
 * each write passes through the part setters' clamping against Length and against each other. An
 * end time of zero means no end is set. Commands copy the player position from View into start or
 * end, or clear the end, and the reset event clears everything.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    [Export(typeof(NFVideoAudioViewerViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFVideoAudioViewerViewModel : NFViewModel
    {

        #region Composites

        private bool _Disposed;
        private bool _Playing;

        private TimeSpan _StartTime = TimeSpan.Zero;
        /// <summary>
        /// Hours may exceed 23, because the composite setters store TotalHours truncated to an
        /// integer rather than the Hours component.
        /// </summary>
        private int _StartTimeHours;
        private int _StartTimeMinutes;
        private int _StartTimeSeconds;
        private TimeSpan _EndTime = TimeSpan.Zero;
        private int _EndTimeHours;
        private int _EndTimeMinutes;
        private int _EndTimeSeconds;
        /// <summary>
        /// Media length that bounds start and end; it is zero after Clear.
        /// </summary>
        private TimeSpan _Length = TimeSpan.Zero;

        #endregion

        #region Constructors

        public NFVideoAudioViewerViewModel() : base(true)
        {
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            IsEnabled = false;
            SubscribeToEvents();

            ApplyStartTimeCommand = new DelegateCommand(OnApplyStartTime, CanApplyStartTime);
            ApplyEndTimeCommand = new DelegateCommand(OnApplyEndTime, CanApplyEndTime);
            ClearEndTimeCommand = new DelegateCommand(OnClearEndTime, CanClearEndTime);


        }

        #endregion

        #region Destructors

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

        #region Properties

        public INFViewerView View { get; set; }
        public INFProjectController ProjectController { get; private set; }
        public NFViewerViewModel ViewerViewModel { get; set; }
        public bool Playing
        {
            get { return _Playing; }
            set
            {
                if (value != _Playing)
                {
                    _Playing = value;
                    RaisePropertyChanged("Playing");
                }
            }
        }

        /// <summary>
        /// Composite of the three start parts, and fractions of a second are dropped on write. For
        /// example, 1:02:03.7 becomes hours 1, minutes 2, seconds 3. A value of 26 hours stays
        /// hours 26 rather than wrapping into days.
        /// </summary>
        public TimeSpan StartTime
        {
            get { return new TimeSpan(StartTimeHours, StartTimeMinutes, StartTimeSeconds); }
            set
            {
                // The parts are written one at a time, hours first. Each part setter checks the
                // combined value right away, so the clamps see a mix of new and old parts until
                // the last write.
                StartTimeHours = (int)value.TotalHours;
                StartTimeMinutes = value.Minutes;
                StartTimeSeconds = value.Seconds;
            }
        }
        /// <summary>
        /// Zero is the no-end value and writes the backing fields directly, bypassing the clamps,
        /// which would otherwise raise the end to start plus one second whenever start is above
        /// zero. It then notifies each part. Any other value goes through the clamping part
        /// setters.
        /// </summary>
        public TimeSpan EndTime
        {
            get { return new TimeSpan(EndTimeHours, EndTimeMinutes, EndTimeSeconds); }
            set
            {
                if (value.Equals(TimeSpan.Zero))
                {
                    _EndTimeHours = 0;
                    _EndTimeMinutes = 0;
                    _EndTimeSeconds = 0;
                    RaisePropertyChanged("EndTimeHours");
                    RaisePropertyChanged("EndTimeMinutes");
                    RaisePropertyChanged("EndTimeSeconds");
                }
                else
                {
                    EndTimeHours = (int)value.TotalHours;
                    EndTimeMinutes = value.Minutes;
                    EndTimeSeconds = value.Seconds;
                }
            }
        }
        /// <summary>
        /// Changing Length only notifies. Existing start and end are not re-clamped until one of
        /// their parts is set.
        /// </summary>
        public TimeSpan Length
        {
            get { return _Length; }
            set
            {
                if (value != _Length)
                {
                    _Length = value;
                    RaisePropertyChanged("Length");
                }
            }
        }

        /// <summary>
        /// Rule shared by the three start part setters: after storing the part, a start beyond
        /// Length is pulled back to one second before Length. Otherwise, if an end is set and now
        /// lies before the start, the end moves to start plus one second. Example with Length
        /// 0:10:00 and end 0:04:00: setting start minutes from 0 to 5 gives 0:05:00, so the end
        /// becomes 0:05:01.
        /// </summary>
        public int StartTimeHours
        {
            get { return _StartTimeHours; }
            set
            {
                if (value != _StartTimeHours)
                {
                    _StartTimeHours = value;

                    // Example with Length 0:10:00 and start 0:00:00: setting hours to 1 gives
                    // 1:00:00. StartTime is then rewritten to 0:09:59, which re-enters these
                    // setters with hours 0, minutes 9 and seconds 59.
                    if (StartTime > Length)
                    {
                        // In this branch the nested StartTime writes raise change notifications,
                        // and this setter also raises one for its own part.
                        StartTime = Length - TimeSpan.FromSeconds(1);
                        RaisePropertyChanged("StartTimeHours");
                    }
                    else
                    {
                        // A zero end means no end is set, and it is never moved here.
                        if (!EndTime.Equals(TimeSpan.Zero))
                        {
                            if (EndTime < StartTime) EndTime = StartTime + TimeSpan.FromSeconds(1);
                        }
                        RaisePropertyChanged("StartTimeHours");
                    }
                }
            }
        }

        public int StartTimeMinutes
        {
            get { return _StartTimeMinutes; }
            set
            {
                if (value != _StartTimeMinutes)
                {
                    _StartTimeMinutes = value;

                    if (StartTime > Length)
                    {
                        StartTime = Length - TimeSpan.FromSeconds(1);
                        RaisePropertyChanged("StartTimeMinutes");
                    }
                    else
                    {
                        if (!EndTime.Equals(TimeSpan.Zero))
                        {
                            if (EndTime < StartTime) EndTime = StartTime + TimeSpan.FromSeconds(1);
                        }
                        RaisePropertyChanged("StartTimeMinutes");
                    }
                }
            }
        }

        public int StartTimeSeconds
        {
            get { return _StartTimeSeconds; }
            set
            {
                if (value != _StartTimeSeconds)
                {
                    _StartTimeSeconds = value;

                    if (StartTime > Length)
                    {
                        StartTime = Length - TimeSpan.FromSeconds(1);
                        RaisePropertyChanged("StartTimeSeconds");
                    }
                    else
                    {
                        if (!EndTime.Equals(TimeSpan.Zero))
                        {
                            if (EndTime < StartTime) EndTime = StartTime + TimeSpan.FromSeconds(1);
                        }
                        RaisePropertyChanged("StartTimeSeconds");
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the start setters, the end part setters run their clamps even when the end was
        /// zero, so setting one part of an unset end creates a real end. With start 0:02:00 and
        /// Length 0:10:00, end seconds 30 gives 0:00:30, which becomes 0:02:01, and end minutes 12
        /// gives 0:12:00, which becomes 0:10:00. While Length is zero, any positive end is clamped
        /// back to zero, meaning no end.
        /// </summary>
        public int EndTimeHours
        {
            get { return _EndTimeHours; }
            set
            {
                if (value != _EndTimeHours)
                {
                    _EndTimeHours = value;

                    // An end before the start is raised to start plus one second, and an end past
                    // Length is clamped to Length. This part's change is raised in every case.
                    if (EndTime < StartTime)
                    {
                        EndTime = StartTime + TimeSpan.FromSeconds(1);
                        RaisePropertyChanged("EndTimeHours");
                    }
                    else
                    {
                        if (EndTime > Length)
                        {
                            EndTime = Length;
                            RaisePropertyChanged("EndTimeHours");
                        }
                        else
                        {
                            RaisePropertyChanged("EndTimeHours");
                        }
                    }
                }
            }
        }

        public int EndTimeMinutes
        {
            get { return _EndTimeMinutes; }
            set
            {
                if (value != _EndTimeMinutes)
                {
                    _EndTimeMinutes = value;

                    if (EndTime < StartTime)
                    {
                        EndTime = StartTime + TimeSpan.FromSeconds(1);
                        RaisePropertyChanged("EndTimeMinutes");
                    }
                    else
                    {
                        if (EndTime > Length)
                        {
                            EndTime = Length;
                            RaisePropertyChanged("EndTimeMinutes");
                        }
                        else
                        {
                            RaisePropertyChanged("EndTimeMinutes");
                        }
                    }
                }
            }
        }

        public int EndTimeSeconds
        {
            get { return _EndTimeSeconds; }
            set
            {
                if (value != _EndTimeSeconds)
                {
                    _EndTimeSeconds = value;

                    if (EndTime < StartTime)
                    {
                        EndTime = StartTime + TimeSpan.FromSeconds(1);
                        RaisePropertyChanged("EndTimeSeconds");
                    }
                    else
                    {
                        if (EndTime > Length)
                        {
                            EndTime = Length;
                            RaisePropertyChanged("EndTimeSeconds");
                        }
                        else
                        {
                            RaisePropertyChanged("EndTimeSeconds");
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods

        private void ResetSecondaryViews(object Obj)
        {
            Clear();
        }

        /// <summary>
        /// End zero takes the direct path in EndTime, so no end clamping runs while clearing.
        /// Afterwards every time part is 0, Length is zero and Playing is false.
        /// </summary>
        private void Clear()
        {
            Playing = false;
            StartTime = TimeSpan.Zero;
            EndTime = TimeSpan.Zero;
            Length = TimeSpan.Zero;
            Node = null;
        }

        #endregion

        #region Commands

        public ICommand ApplyStartTimeCommand { get; private set; }
        public ICommand ApplyEndTimeCommand { get; private set; }
        public ICommand ClearEndTimeCommand { get; private set; }

        /// <summary>
        /// View must be assigned before this command runs. The StartTime setter drops any fraction
        /// of the position, so 75 seconds becomes minutes 1 and seconds 15, and the start is then
        /// clamped below Length as usual.
        /// </summary>
        private void OnApplyStartTime()
        {
            StartTime = TimeSpan.FromSeconds(View.GetCurrentPlayerPositionSeconds());
        }

        private bool CanApplyStartTime()
        {
            return true;
        }

        /// <summary>
        /// A position of exactly 0 seconds clears the end, because EndTime treats zero as no end.
        /// </summary>
        private void OnApplyEndTime()
        {
            EndTime = TimeSpan.FromSeconds(View.GetCurrentPlayerPositionSeconds());
        }

        private bool CanApplyEndTime()
        {
            return true;
        }

        /// <summary>
        /// Zero takes the direct path in EndTime, so the end is cleared without clamping even when
        /// start is above zero.
        /// </summary>
        private void OnClearEndTime()
        {
            EndTime = TimeSpan.Zero;
        }

        private bool CanClearEndTime()
        {
            return true;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// The casts hold because the constructor assigns DelegateCommand instances to all three
        /// properties. Raising CanExecuteChanged makes bound controls query the can-execute checks
        /// again.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)ApplyStartTimeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ApplyEndTimeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ClearEndTimeCommand).RaiseCanExecuteChanged();
        }

        public override void SubscribeToEvents()
        {
            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Subscribe(ResetSecondaryViews, ThreadOption.UIThread);
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

    }
}
