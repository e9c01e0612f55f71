using System;

namespace PaintDotNet;

/// <summary>
/// Thrown when an object that may be initialized, or given a value, only once is asked to do it
/// again.
/// </summary>
public sealed class AlreadyInitializedException
    : InvalidOperationException
{
    public AlreadyInitializedException()
        : base("The object has already been initialized")
    {
    }

    public AlreadyInitializedException(string message)
        : base(message)
    {
    }
}
