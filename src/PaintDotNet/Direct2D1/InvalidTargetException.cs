using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused by an effect that cannot be drawn to the context target
/// or when the context target is the same as an image input.
/// </summary>
/// <remarks>
/// Caused by: IEffect::Draw and ID2D1DeviceContext::CreateEffect.
/// 
/// Example: Some effects are bound to particular limitations of a context. For example, a DX9 device cannot support running a GPU effect.
/// </remarks>
public sealed class InvalidTargetException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.InvalidTarget, so handlers can
    /// match on the code.
    /// </summary>
    public InvalidTargetException()
        : base(Direct2D1Error.InvalidTarget)
    {
    }

    public InvalidTargetException(string message)
        : base(Direct2D1Error.InvalidTarget, message)
    {
    }

    public InvalidTargetException(Exception innerException)
        : base(Direct2D1Error.InvalidTarget, innerException)
    {
    }

    public InvalidTargetException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidTarget, message, innerException)
    {
    }
}
