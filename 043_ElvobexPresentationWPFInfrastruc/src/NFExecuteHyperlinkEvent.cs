using Microsoft.Practices.Prism.Events;
using System;

/// <summary>
/// Event will by fired when clicking on a Hyperlink element and force new opening the linked document.
/// </summary>
namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// This little event gets raised whenever a hyperlink needs to be executed and the system wants to open them as new content. We pass in the hyperlink URL as parameter.
    /// </summary>
    public class NFExecuteHyperlinkEvent : CompositePresentationEvent<String>
    {
        /// <summary>
        /// Carries no state of its own; subscribers receive the hyperlink URL string as the payload
        /// when the event is published through the Prism event aggregator.
        /// </summary>
        public NFExecuteHyperlinkEvent()
        { }
    }
}
