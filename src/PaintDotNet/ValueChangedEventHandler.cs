namespace PaintDotNet;

/// <summary>
/// Handles an event that reports a value's old and new values.
/// </summary>
public delegate void ValueChangedEventHandler<T>(object? sender, ValueChangedEventArgs<T> e);
