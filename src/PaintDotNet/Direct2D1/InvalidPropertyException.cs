using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused by a call to IGraphicsEffect.SetValue() where the 
/// index does not represent a valid property on the effect or the effect does not support AUTO
/// composite mode.
/// </summary>
/// <remarks>
/// This exception is caused by a call to <see cref="IGraphicsEffect.SetValue(int, EffectPropertyType, ReadOnlySpan{byte})"/>, 
/// where the index does not represent a valid property on the effect, or the effect does not support AUTO
/// composite mode.
/// </remarks>
public sealed class InvalidPropertyException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.InvalidProperty, so handlers can
    /// match on the code.
    /// </summary>
    public InvalidPropertyException()
        : base(Direct2D1Error.InvalidProperty)
    {
    }

    public InvalidPropertyException(string message)
        : base(Direct2D1Error.InvalidProperty, message)
    {
    }

    public InvalidPropertyException(Exception innerException)
        : base(Direct2D1Error.InvalidProperty, innerException)
    {
    }

    public InvalidPropertyException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidProperty, message, innerException)
    {
    }
}
