/*
 * Hosts a Windows Media Player ActiveX control that opens a local audio or video file named by an
 * attachment info. If the attachment carries a time range, the control seeks to the range start
 * and prepares a one-shot timer that later pauses playback at the range end. Player play-state
 * events update the Playing flag of this control's view model and the IsEnabled flag of the shared
 * viewer view model. They also enable or discard the timer. FillAttachmentInfo works in the other
 * direction: it writes the view model's start and end times as "hh:mm:ss" text into an attachment,
 * together with a title and a relation column. The _PauseByAttachment flag links a load to the
 * next Playing event, which pauses the player at once instead of starting the timer.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using ZetaLongPaths;
using Timer = System.Timers.Timer;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaktionslogik für NFVideoAudioViewerViewUserControl.xaml
    /// </summary>
    public partial class NFVideoAudioViewerViewUserControl : UserControl
    {
        #region attributes
        /// <summary>
        /// Range start parsed from the attachment target. It and _EndTime are reset to zero on
        /// every load, so zero means "no range".
        /// </summary>
        private TimeSpan _StartTime = TimeSpan.Zero;
        /// <summary>
        /// Range end. It only takes effect when it is greater than _StartTime.
        /// </summary>
        private TimeSpan _EndTime = TimeSpan.Zero;
        private bool _Disposed = false;
        private readonly IEventAggregator _EventAggregator;
        private readonly AxWMPLib.AxWindowsMediaPlayer _MediaPlayer;
        /// <summary>
        /// One-shot timer. It is created only when a load has a valid range, enabled by a Playing
        /// event, and dropped on stop, end of media or a user pause.
        /// </summary>
        private Timer _DurationTimer;
        /// <summary>
        /// Set after each successful load. The next Playing event pauses instead of enabling the
        /// timer, and the following Paused event clears the flag without discarding the timer, so
        /// the timer survives that automatic pause.
        /// </summary>
        private bool _PauseByAttachment = false;
        #endregion attributes

        #region constructors
        public NFVideoAudioViewerViewUserControl()
        {
            this.InitializeComponent();

            // When the hosted child is not the media player, the setup below is skipped.
            this._MediaPlayer = this.FormsHost.Child as AxWMPLib.AxWindowsMediaPlayer;
            if (this._MediaPlayer != null)
            {
                this._MediaPlayer.uiMode = "full";
                // With looping off, reaching the end raises the MediaEnded state, whose handler
                // re-enables the viewer and drops the timer.
                this._MediaPlayer.settings.setMode("loop", false);
                this._MediaPlayer.stretchToFit = true;
                this._MediaPlayer.enableContextMenu = true;
                this._MediaPlayer.ErrorEvent += Player_ErrorEvent;
                this._MediaPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(Player_PlayStateChange);
                this._MediaPlayer.ClickEvent += new AxWMPLib._WMPOCXEvents_ClickEventHandler(Player_ClickEvent);
                this._MediaPlayer.PositionChange += new AxWMPLib._WMPOCXEvents_PositionChangeEventHandler(Player_PositionChange);
                this._MediaPlayer.OpenStateChange += new AxWMPLib._WMPOCXEvents_OpenStateChangeEventHandler(Player_OpenStateChange);
                this._MediaPlayer.settings.enableErrorDialogs = true;
            }

            // These are resolved from the service locator, so the container must be configured
            // before this control is constructed.
            this._EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            this.SystemService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            this.ViewerViewModel = ServiceLocator.Current.GetInstance<NFViewerViewModel>();
        }
        #endregion constructors

        #region properties
        public INFSystemClientService SystemService { get; set; }
        public NFViewerViewModel ViewerViewModel { get; set; }
        /// <summary>
        /// Null whenever DataContext is not an NFVideoAudioViewerViewModel.
        /// </summary>
        public NFVideoAudioViewerViewModel ViewModel
        {
            get
            {
                return this.DataContext as NFVideoAudioViewerViewModel;
            }
        }
        public double LengthInSeconds { get; set; }
        #endregion properties

        #region methods
        /// <summary>
        /// Clears only the range. The timer and the player are left as they are.
        /// </summary>
        public void Initialize()
        {            
            this._StartTime = TimeSpan.Zero;
            this._EndTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Loads the file, optionally seeks to the range start and prepares the end-of-range timer,
        /// which only starts on the later Playing event. PlayAudio runs the same steps on the same
        /// player.
        /// </summary>
        public void PlayVideo(NFExtendedAttachmentInfo AttachmentInfo = null)
        {
            this._StartTime = TimeSpan.Zero;
            this._EndTime = TimeSpan.Zero;
            // Any earlier timer is unhooked and dropped first, so a range from previous media
            // cannot pause the new one.
            if (this._DurationTimer != null)
            {
                this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                this._DurationTimer.Enabled = false;
                this._DurationTimer = null;
            }
            // The file must exist on disk. Otherwise the else branch clears Playing and closes the
            // player.
            if (AttachmentInfo != null
                && !String.IsNullOrWhiteSpace(AttachmentInfo.SourceUri)
                    && ZlpIOHelper.FileExists(AttachmentInfo.SourceUri))
            {
                try
                {
                    this._MediaPlayer.URL = AttachmentInfo.SourceUri;
                    if (AttachmentInfo.TargetType == NFAttachmentTargetType.StartTimeAndDuration)
                    {
                        // Each run of digits becomes one match. For "00:01:30 00:02:00" there are
                        // six matches (0, 1, 30, 0, 2, 0), giving a start of 90 s and an end of
                        // 120 s. Three, four or five matches set only the start, because the end
                        // needs exactly six.
                        var TimeMatches = Regex.Matches(AttachmentInfo.TargetValue1, @"\d+");
                        if (TimeMatches.Count >= 3)
                        {
                            this._StartTime += TimeSpan.FromHours(Int32.Parse(TimeMatches[0].Value));
                            this._StartTime += TimeSpan.FromMinutes(Int32.Parse(TimeMatches[1].Value));
                            this._StartTime += TimeSpan.FromSeconds(Int32.Parse(TimeMatches[2].Value));
                        }
                        if (TimeMatches.Count == 6)
                        {
                            this._EndTime += TimeSpan.FromHours(Int32.Parse(TimeMatches[3].Value));
                            this._EndTime += TimeSpan.FromMinutes(Int32.Parse(TimeMatches[4].Value));
                            this._EndTime += TimeSpan.FromSeconds(Int32.Parse(TimeMatches[5].Value));

                        }
                        // currentPosition is in seconds, so a start of 00:01:30 seeks to 90.
                        if (this._StartTime > TimeSpan.Zero)
                        {
                            this._MediaPlayer.Ctlcontrols.currentPosition = this._StartTime.TotalSeconds;
                        }
                    }
                    // Set even when there is no range, so every load is followed by an automatic
                    // pause on the first Playing event.
                    this._PauseByAttachment = true;
                    // With start 90 s and end 120 s the interval is 30000 ms. It is counted in
                    // wall-clock time from when the timer is enabled, not from the media position.
                    if (this._EndTime > this._StartTime)
                    {
                        if (this._DurationTimer != null)
                        {
                            this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                        }
                        this._DurationTimer = new Timer();
                        // Created disabled. Player_PlayStateChange enables it when playback is
                        // resumed after the automatic pause.
                        this._DurationTimer.Enabled = false;
                        this._DurationTimer.AutoReset = false;
                        this._DurationTimer.Elapsed += DurationTimer_Elapsed;
                        this._DurationTimer.Interval = (this._EndTime.TotalMilliseconds - this._StartTime.TotalMilliseconds);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                ViewModel.Playing = false;
                this._MediaPlayer.close();
            }
        }

        /// <summary>
        /// Same sequence as PlayVideo: reset the range, drop the old timer, load, parse "hh:mm:ss
        /// [hh:mm:ss]", seek, then arm the one-shot timer.
        /// </summary>
        public void PlayAudio(NFExtendedAttachmentInfo AttachmentInfo = null)
        {
            this._StartTime = TimeSpan.Zero;
            this._EndTime = TimeSpan.Zero;
            if (this._DurationTimer != null)
            {
                this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                this._DurationTimer.Enabled = false;
                this._DurationTimer = null;
            }
            if (AttachmentInfo != null
                && !String.IsNullOrWhiteSpace(AttachmentInfo.SourceUri)
                    && ZlpIOHelper.FileExists(AttachmentInfo.SourceUri))
            {
                try
                {                    
                    this._MediaPlayer.URL = AttachmentInfo.SourceUri;
                    if (AttachmentInfo.TargetType == NFAttachmentTargetType.StartTimeAndDuration)
                    {
                        // The same digit-run parse as in PlayVideo: three matches give a start
                        // only, and exactly six give a start and an end.
                        var TimeMatches = Regex.Matches(AttachmentInfo.TargetValue1, @"\d+");
                        if (TimeMatches.Count >= 3)
                        {
                            this._StartTime += TimeSpan.FromHours(Int32.Parse(TimeMatches[0].Value));
                            this._StartTime += TimeSpan.FromMinutes(Int32.Parse(TimeMatches[1].Value));
                            this._StartTime += TimeSpan.FromSeconds(Int32.Parse(TimeMatches[2].Value));
                        }
                        if (TimeMatches.Count == 6)
                        {
                            this._EndTime += TimeSpan.FromHours(Int32.Parse(TimeMatches[3].Value));
                            this._EndTime += TimeSpan.FromMinutes(Int32.Parse(TimeMatches[4].Value));
                            this._EndTime += TimeSpan.FromSeconds(Int32.Parse(TimeMatches[5].Value));

                        }
                        if (this._StartTime > TimeSpan.Zero)
                        {
                            this._MediaPlayer.Ctlcontrols.currentPosition = this._StartTime.TotalSeconds;
                        }
                    }
                    this._PauseByAttachment = true;
                    // A timer is only prepared for a non-empty range, for example 00:00:10 to
                    // 00:00:25 gives a 15000 ms interval.
                    if(this._EndTime > this._StartTime)
                    {
                        if (this._DurationTimer != null)
                        {
                            this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                        }
                        this._DurationTimer = new Timer();
                        this._DurationTimer.Enabled = false;
                        this._DurationTimer.AutoReset = false;
                        this._DurationTimer.Elapsed += DurationTimer_Elapsed;
                        this._DurationTimer.Interval = (this._EndTime.TotalMilliseconds - this._StartTime.TotalMilliseconds);
                    }
                }
                catch(Exception)
                {
                    throw;
                }
            }
            else
            {
                // Covers a null attachment, a blank SourceUri and a missing file.
                ViewModel.Playing = false;
                this._MediaPlayer.close();
            }
        }

        /// <summary>
        /// Read directly from the player, in seconds, including fractions.
        /// </summary>
        public double GetCurrentPlayPositionInSeconds()
        {
            return this._MediaPlayer.Ctlcontrols.currentPosition;
        }

        /// <summary>
        /// TargetInDocument true selects StartTimeAndDuration. False or null selects Document, in
        /// which case no times are written.
        /// </summary>
        public void FillAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            AttachmentInfo.TargetType = (this.ViewerViewModel.TargetInDocument == true ? NFAttachmentTargetType.StartTimeAndDuration : NFAttachmentTargetType.Document);
            if (AttachmentInfo.TargetType == NFAttachmentTargetType.StartTimeAndDuration)
            {
                // Hours come from the truncated TotalHours, so a span of 1 day 2 h prints as
                // "26:00:00". Minutes and seconds are the span's components, so 1:05:07 prints as
                // "01:05:07".
                AttachmentInfo.RangeStart = String.Format("{0,2:00}:{1,2:00}:{2,2:00}", (int)this.ViewModel.StartTime.TotalHours, this.ViewModel.StartTime.Minutes, this.ViewModel.StartTime.Seconds);
                AttachmentInfo.RangeEnd = String.Format("{0,2:00}:{1,2:00}:{2,2:00}", (int)this.ViewModel.EndTime.TotalHours, this.ViewModel.EndTime.Minutes, this.ViewModel.EndTime.Seconds);
                // TargetValue1 always holds the start. The end is appended after a space only when
                // it is later, e.g. "00:01:30 00:02:00", which gives the six digit groups
                // PlayVideo/PlayAudio need to rebuild the range.
                AttachmentInfo.TargetValue1 = String.Format("{0,2:00}:{1,2:00}:{2,2:00}", (int)this.ViewModel.StartTime.TotalHours, this.ViewModel.StartTime.Minutes, this.ViewModel.StartTime.Seconds);
                if(this.ViewModel.EndTime > this.ViewModel.StartTime)
                {
                    AttachmentInfo.TargetValue1 += String.Format(" {0,2:00}:{1,2:00}:{2,2:00}", (int)this.ViewModel.EndTime.TotalHours, this.ViewModel.EndTime.Minutes, this.ViewModel.EndTime.Seconds);
                }
            }

            // A blank title falls back to the file name taken from ViewerViewModel.Filename.
            // Either way the title gets the "~~~" prefix.
            if (String.IsNullOrWhiteSpace(this.ViewerViewModel.TitleText))
            {
                AttachmentInfo.Title = "~~~" + String.Format("{0}", ZlpPathHelper.GetFileNameFromFilePath(this.ViewerViewModel.Filename));
            }
            else
            {
                AttachmentInfo.Title = "~~~" + this.ViewerViewModel.TitleText;
            }

            // The attachment goes to a named relation column rather than the default one, and that
            // column may be created if it does not exist.
            AttachmentInfo.AttachToDefaultRelationColumn = false;
            AttachmentInfo.CreateRelationColumnOnDemmand = true;
            // Precedence: the selected column when selection is enabled, else the first listed
            // relation column, else "Standard".
            if (this.ViewerViewModel.RelationColumnSelectionEnabled && this.ViewerViewModel.SelectedRelationColumn != null)
            {
                AttachmentInfo.RelationColumnName = this.ViewerViewModel.SelectedRelationColumn.RelationColumn.Title;
            }
            else if (this.ViewerViewModel.RelationColumns.Count > 0)
            {
                AttachmentInfo.RelationColumnName = this.ViewerViewModel.RelationColumns[0].Title;
            }
            else
            {
                AttachmentInfo.RelationColumnName = "Standard";
            }

        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion methods

        #region event handlers
        /// <summary>
        /// Duration is only read once the media reports MediaOpen. It is stored in seconds in
        /// LengthInSeconds and as a TimeSpan on the view model.
        /// </summary>
        private void Player_OpenStateChange(object sender, AxWMPLib._WMPOCXEvents_OpenStateChangeEvent e)
        {
            if (e.newState == (int)WMPLib.WMPOpenState.wmposMediaOpen)
            {
                this.LengthInSeconds = this._MediaPlayer.currentMedia.duration;
                this.ViewModel.Length = TimeSpan.FromSeconds(this.LengthInSeconds);
            }
        }

        /// <summary>
        /// Maps player states to the view model flags and the timer. Ended and Stopped reset
        /// everything, Playing locks the viewer, and Paused unlocks it.
        /// </summary>
        private void Player_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            if (e.newState == (int)WMPLib.WMPPlayState.wmppsMediaEnded)
            {
                // Ending playback re-enables the viewer and discards any pending timer, so it
                // cannot fire after the media is done.
                this.ViewerViewModel.IsEnabled = true;
                this.ViewModel.Playing = false;
                if (this._DurationTimer != null)
                {
                    this._DurationTimer.Enabled = false;
                    this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                    this._DurationTimer = null;
                }
            }   
            else if (e.newState == (int)WMPLib.WMPPlayState.wmppsPlaying)
            {
                // The viewer is disabled for as long as the player is playing.
                this.ViewerViewModel.IsEnabled = false;
                this.ViewModel.Playing = true;
                // The first Playing after a load is paused at once. That pause raises Paused,
                // which clears the flag, so the next Playing, started by the user, enables the
                // timer.
                if (this._PauseByAttachment)
                {
                    this._MediaPlayer.Ctlcontrols.pause();
                }
                else if (this._DurationTimer != null)
                {
                    this._DurationTimer.Enabled = true;
                }
            }
            else if (e.newState == (int)WMPLib.WMPPlayState.wmppsPaused)
            {
                // A pause that was not the automatic one discards the timer. Resuming afterwards
                // plays past the range end unless the media is loaded again.
                if (this._PauseByAttachment == false && this._DurationTimer != null)
                {
                    this._DurationTimer.Enabled = false;
                    this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                    this._DurationTimer = null;
                }
                this._PauseByAttachment = false;
                this.ViewerViewModel.IsEnabled = true;
                this.ViewModel.Playing = false;
            }
            else if (e.newState == (int)WMPLib.WMPPlayState.wmppsStopped)
            {
                // Stopping resets the flags and drops the timer in the same way as MediaEnded.
                this.ViewerViewModel.IsEnabled = true;
                this.ViewModel.Playing = false;
                if (this._DurationTimer != null)
                {
                    this._DurationTimer.Enabled = false;
                    this._DurationTimer.Elapsed -= DurationTimer_Elapsed;
                    this._DurationTimer = null;
                }
            }            
        }

        private void Player_ErrorEvent(object sender, System.EventArgs e)
        {

        }

        private void Player_ClickEvent(object sender, AxWMPLib._WMPOCXEvents_ClickEvent e)
        {

        }

        private void Player_PositionChange(object sender, AxWMPLib._WMPOCXEvents_PositionChangeEvent e)
        {            
        }

        /// <summary>
        /// Runs when the range duration has elapsed. AutoReset is false, so this happens once per
        /// timer.
        /// </summary>
        private void DurationTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {            
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the player call is
            // marshalled onto the UI dispatcher.
            this.ViewerViewModel.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                // Pauses only if still playing. The resulting Paused event then finds
                // _PauseByAttachment false and discards this timer.
                if(this.ViewModel.Playing)
                {
                    this._MediaPlayer.Ctlcontrols.pause();
                }
            }));
        }
        #endregion event handlers
    }
}
