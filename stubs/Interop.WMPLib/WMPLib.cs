// Stand-in for Windows Media Player's type library (WMPLib). The player is a renderer and is not rebuilt: these
// are the state values, controls, settings and media description that the player control hands out.
using System.Collections.Generic;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8,
        wmppsReady = 10
    }

    public enum WMPOpenState
    {
        wmposUndefined = 0,
        wmposPlaylistOpenNoMedia = 6,
        wmposMediaOpening = 12,
        wmposMediaOpen = 13
    }

    public class IWMPMedia
    {
        public double duration { get; set; }
        public string sourceURL { get; set; }
    }

    public class IWMPSettings
    {
        private readonly Dictionary<string, bool> _modes = new Dictionary<string, bool>();

        public bool enableErrorDialogs { get; set; }

        public void setMode(string modeName, bool value)
        {
            _modes[modeName] = value;
        }

        public bool getMode(string modeName)
        {
            bool value;
            return _modes.TryGetValue(modeName, out value) && value;
        }
    }

    public class IWMPControls
    {
        private readonly System.Action<WMPPlayState> _changeState;

        public IWMPControls(System.Action<WMPPlayState> changeState)
        {
            _changeState = changeState;
        }

        public double currentPosition { get; set; }

        public void play() { _changeState(WMPPlayState.wmppsPlaying); }

        public void pause() { _changeState(WMPPlayState.wmppsPaused); }

        public void stop() { currentPosition = 0; _changeState(WMPPlayState.wmppsStopped); }
    }
}
