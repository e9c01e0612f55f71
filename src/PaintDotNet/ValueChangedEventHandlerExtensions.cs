using System.Windows;

namespace PaintDotNet;

internal static class ValueChangedEventHandlerExtensions
{
    public static void Raise<T>(this ValueChangedEventHandler<T>? handler, object? sender, ValueChangedEventArgs<T> e)
    {
        handler?.Invoke(sender, e);
    }

    /// <summary>
    /// Rents the event data, raises the event and returns the data to the pool as soon as the
    /// handlers return; handlers must not keep it.
    /// </summary>
    public static void Raise<T>(this ValueChangedEventHandler<T>? handler, object? sender, T oldValue, T newValue)
    {
        if (handler is not null)
        {
            using (ValueChangedEventArgs<T> e = ValueChangedEventArgs<T>.Get(oldValue, newValue))
            {
                handler(sender, e);
            }
        }
    }

    /// <summary>
    /// Raises the event for a dependency property's change, whose values are of type
    /// <typeparamref name="T"/>.
    /// </summary>
    public static void Raise<T>(this ValueChangedEventHandler<T>? handler, object? sender, DependencyPropertyChangedEventArgs e)
    {
        handler.Raise(sender, (T)e.OldValue, (T)e.NewValue);
    }
}
