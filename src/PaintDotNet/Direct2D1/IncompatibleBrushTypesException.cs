using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception that is thrown when the brush type set as the 
/// <see cref="IEffect.OpacityBrush"/> property has an invalid type.
/// </summary>
public sealed class IncompatibleBrushTypesException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.IncompatibleBrushTypes, so callers
    /// can match on the error code as well as the type.
    /// </summary>
    public IncompatibleBrushTypesException()
        : base(Direct2D1Error.IncompatibleBrushTypes)
    {
    }

    public IncompatibleBrushTypesException(string message)
        : base(Direct2D1Error.IncompatibleBrushTypes, message)
    {
    }

    public IncompatibleBrushTypesException(Exception innerException)
        : base(Direct2D1Error.IncompatibleBrushTypes, innerException)
    {
    }

    public IncompatibleBrushTypesException(string message, Exception innerException)
        : base(Direct2D1Error.IncompatibleBrushTypes, message, innerException)
    {
    }
}
