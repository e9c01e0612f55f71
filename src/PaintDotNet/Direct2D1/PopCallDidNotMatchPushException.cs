using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A sealed exception for the PopCallDidNotMatchPush error. All four constructors pass that code to
/// Direct2D1Exception and differ only in the optional message and inner exception they forward.
/// </summary>
public sealed class PopCallDidNotMatchPushException : Direct2D1Exception
{
    public PopCallDidNotMatchPushException()
        : base(Direct2D1Error.PopCallDidNotMatchPush)
    {
    }

    public PopCallDidNotMatchPushException(string? message)
        : base(Direct2D1Error.PopCallDidNotMatchPush, message)
    {
    }

    public PopCallDidNotMatchPushException(Exception? innerException)
        : base(Direct2D1Error.PopCallDidNotMatchPush, innerException)
    {
    }

    public PopCallDidNotMatchPushException(string? message, Exception? innerException)
        : base(Direct2D1Error.PopCallDidNotMatchPush, message, innerException)
    {
    }
}
