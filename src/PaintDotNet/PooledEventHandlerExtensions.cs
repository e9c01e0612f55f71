using System;

namespace PaintDotNet;

/// <summary>
/// Raises an event with event args rented from their pool: the args are filled with the values,
/// passed to the handlers and returned to the pool after the last handler, so handlers must not
/// keep them. Nothing is rented when nobody listens.
/// </summary>
internal static class PooledEventHandlerExtensions
{
    public static void RaisePooled<TEventArgs, T1, T2, T3>(this EventHandler<TEventArgs>? handler, object? sender, T1 value1, T2 value2, T3 value3)
        where TEventArgs : PooledEventArgs<TEventArgs, T1, T2, T3>, new()
    {
        if (handler is not null)
        {
            using (TEventArgs e = PooledEventArgs<TEventArgs, T1, T2, T3>.Get(value1, value2, value3))
            {
                handler(sender, e);
            }
        }
    }
}
