namespace PaintDotNet;

/// <summary>
/// Handler for HandledEventArgs&lt;T&gt;; a handler may set Handled to tell the raiser it dealt with the event.
/// </summary>
internal delegate void HandledEventHandler<T>(object? sender, HandledEventArgs<T> e);
