// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer). The player is a renderer
// and is not rebuilt: setting URL opens the media and starts it, pause/close change the play state, and each
// change raises the control's events as the player does.
using System;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_PlayStateChangeEvent(int newState) { this.newState = newState; }
    }

    public class _WMPOCXEvents_OpenStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_OpenStateChangeEvent(int newState) { this.newState = newState; }
    }

    public class _WMPOCXEvents_PositionChangeEvent
    {
        public double oldPosition;
        public double newPosition;
        public _WMPOCXEvents_PositionChangeEvent(double oldPosition, double newPosition) { this.oldPosition = oldPosition; this.newPosition = newPosition; }
    }

    public class _WMPOCXEvents_ClickEvent
    {
        public short nButton;
        public short nShiftState;
        public int fX;
        public int fY;
        public _WMPOCXEvents_ClickEvent(short nButton, short nShiftState, int fX, int fY) { this.nButton = nButton; this.nShiftState = nShiftState; this.fX = fX; this.fY = fY; }
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
    public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
    public delegate void _WMPOCXEvents_PositionChangeEventHandler(object sender, _WMPOCXEvents_PositionChangeEvent e);
    public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);

    public class AxWindowsMediaPlayer : Control
    {
        private string _url = "";

        public AxWindowsMediaPlayer()
        {
            Ctlcontrols = new IWMPControls(ChangePlayState);
        }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;
        public event _WMPOCXEvents_PositionChangeEventHandler PositionChange;
        /// <summary>
        /// ClickEvent, PositionChange and ErrorEvent are never raised in this stub, while the real
        /// control raises them on mouse clicks, seeks and media errors.
        /// </summary>
        public event _WMPOCXEvents_ClickEventHandler ClickEvent;
        public event EventHandler ErrorEvent;

        public IWMPControls Ctlcontrols { get; }
        public IWMPSettings settings { get; } = new IWMPSettings();
        public IWMPMedia currentMedia { get; private set; }
        public string uiMode { get; set; }
        public bool stretchToFit { get; set; }
        public bool enableContextMenu { get; set; }

        public string URL
        {
            get { return _url; }
            set
            {
                _url = value ?? "";
                currentMedia = new IWMPMedia { sourceURL = _url };
                Ctlcontrols.currentPosition = 0;
                OpenStateChange?.Invoke(this, new _WMPOCXEvents_OpenStateChangeEvent((int)WMPOpenState.wmposMediaOpen));
                // Playback always starts here, synchronously inside the setter, while the real
                // player opens the media asynchronously and starts it on its own only when its
                // autoStart setting is on.
                ChangePlayState(WMPPlayState.wmppsPlaying);
            }
        }

        public void close()
        {
            currentMedia = null;
            ChangePlayState(WMPPlayState.wmppsStopped);
        }

        private void ChangePlayState(WMPPlayState state)
        {
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
        }
    }
}
