using Microsoft.Practices.Prism.Events;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The text that a splash screen shows while the Manager starts or closes.
    /// </summary>
    public class NFSplashMessageEvent : CompositePresentationEvent<string>
    {
    }

    /// <summary>
    /// Publishes a splash text through the event aggregator (none before the bootstrapper has run).
    /// </summary>
    public class SplashMessage
    {
        private readonly IEventAggregator _EventAggregator;

        public SplashMessage(IEventAggregator EventAggregator)
        {
            _EventAggregator = EventAggregator;
        }

        public void Publish(string Text)
        {
            if (_EventAggregator != null)
                _EventAggregator.GetEvent<NFSplashMessageEvent>().Publish(Text);
        }
    }
}
