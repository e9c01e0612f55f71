/*
 * Delegates for routed events whose arguments carry a changed value or size.
 */
namespace PaintDotNet.UI
{
    /// <summary>
    /// PresentationSourceChanged handlers take this form, with the watched element as sender.
    /// </summary>
    internal delegate void ValueChangedRoutedEventHandler<T>(object sender, ValueChangedRoutedEventArgs<T> e);

    internal delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);
}
