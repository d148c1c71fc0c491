using System;

namespace Beihilfe.VALVARIAShared
{
    // --- Delegate ---
    /// <summary>
    /// The method that handles the ParentProzessExited event.
    /// </summary>
    public delegate void ParentProzessExitedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// The method that will handle the ReceivedMessage event.
    /// </summary>
    public delegate void ReceivedMessageEventHandler(object sender, InterKommEventArgs e);

    /// <summary>
    /// The method that will handle the StatusChanged event.
    /// </summary>
    public delegate void StatusChangedEventHandler(object sender, InterKommEventArgs e);
}
