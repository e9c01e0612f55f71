using System;

namespace PaintDotNet;

/// <summary>
/// Raises an event through the handler field's value: nothing happens when nobody listens.
/// </summary>
internal static class EventHandlerExtensions
{
    public static void Raise(this EventHandler? handler, object? sender)
    {
        handler?.Invoke(sender, EventArgs.Empty);
    }

    public static void Raise(this EventHandler? handler, object? sender, EventArgs e)
    {
        handler?.Invoke(sender, e);
    }

    public static void Raise<TEventArgs>(this EventHandler<TEventArgs>? handler, object? sender, TEventArgs e)
    {
        handler?.Invoke(sender, e);
    }
}
