namespace PaintDotNet.UI
{
    /// <summary>
    /// A node along which routed events travel: it receives the event and names the next node
    /// towards the root.
    /// </summary>
    internal interface IRoutedEventSink
    {
        IRoutedEventSink? RoutedEventParent { get; }

        void ReceiveEvent(RoutedEventArgs e);
    }
}
