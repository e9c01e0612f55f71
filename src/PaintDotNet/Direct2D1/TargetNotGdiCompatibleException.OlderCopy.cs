/*
 * Exception type for Direct2D1Error.TargetNotGdiCompatible. Every public constructor fixes the
 * error value handed to Direct2D1Exception, so a catch on this type matches only that case.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class TargetNotGdiCompatibleException
    : Direct2D1Exception
{
    public TargetNotGdiCompatibleException()
        : base(Direct2D1Error.TargetNotGdiCompatible)
    {
    }

    public TargetNotGdiCompatibleException(string message)
        : base(Direct2D1Error.TargetNotGdiCompatible, message)
    {
    }

    public TargetNotGdiCompatibleException(Exception innerException)
        : base(Direct2D1Error.TargetNotGdiCompatible, innerException)
    {
    }

    public TargetNotGdiCompatibleException(string message, Exception innerException)
        : base(Direct2D1Error.TargetNotGdiCompatible, message, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor that defers entirely to the base and names no error value.
    /// </summary>
    protected TargetNotGdiCompatibleException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
