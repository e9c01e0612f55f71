using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Reports the PushPopUnbalanced error as a sealed Direct2D1Exception. Each constructor supplies
/// that fixed code and passes along whichever message or inner exception it receives.
/// </summary>
public sealed class PushPopUnbalancedException : Direct2D1Exception
{
    public PushPopUnbalancedException()
        : base(Direct2D1Error.PushPopUnbalanced)
    {
    }

    public PushPopUnbalancedException(string? message)
        : base(Direct2D1Error.PushPopUnbalanced, message)
    {
    }

    public PushPopUnbalancedException(Exception? innerException)
        : base(Direct2D1Error.PushPopUnbalanced, innerException)
    {
    }

    public PushPopUnbalancedException(string? message, Exception? innerException)
        : base(Direct2D1Error.PushPopUnbalanced, message, innerException)
    {
    }
}
