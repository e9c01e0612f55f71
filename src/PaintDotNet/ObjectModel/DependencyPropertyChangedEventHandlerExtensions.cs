/*
 * Lets a possibly null DependencyPropertyChangedEventHandler be raised in one call; with no
 * subscribers nothing happens.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class DependencyPropertyChangedEventHandlerExtensions
    {
        public static void Raise(this DependencyPropertyChangedEventHandler? handler, object sender, DependencyPropertyChangedEventArgs e)
        {
            handler?.Invoke(sender, e);
        }
    }
}
