using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents errors that indicate an exception caused by an intermediate bitmap
/// that is too large.
/// </summary>
/// <remarks>
/// Caused by: ID2D1Effect::SetInput.
/// 
/// Example: This occurs when an input into an effect is too large to be rendered.
/// </remarks>
public sealed class IntermediateTooLargeException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.IntermediateTooLarge, so handlers
    /// can match on the code.
    /// </summary>
    public IntermediateTooLargeException()
        : base(Direct2D1Error.IntermediateTooLarge)
    {
    }

    public IntermediateTooLargeException(string message)
        : base(Direct2D1Error.IntermediateTooLarge, message)
    {
    }

    public IntermediateTooLargeException(Exception innerException)
        : base(Direct2D1Error.IntermediateTooLarge, innerException)
    {
    }

    public IntermediateTooLargeException(string message, Exception innerException)
        : base(Direct2D1Error.IntermediateTooLarge, message, innerException)
    {
    }
}
