namespace PaintDotNet.UI
{
    /// <summary>
    /// Handler of a routed event whose arguments are the plain RoutedEventArgs (Panel's class
    /// handlers of the measure and arrange invalidations).
    /// </summary>
    internal delegate void RoutedEventHandler(object? sender, RoutedEventArgs e);
}
