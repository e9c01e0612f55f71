using System;

namespace PaintDotNet;

/// <summary>
/// Thrown when an object is used before the one-time initialization that gives it what it needs
/// (an effect before the host initialized it, a dialog before its effect was set); the counterpart
/// of AlreadyInitializedException.
/// </summary>
public sealed class NotInitializedException
    : InvalidOperationException
{
    public NotInitializedException()
        : base("The object has not been initialized")
    {
    }

    public NotInitializedException(string message)
        : base(message)
    {
    }
}
