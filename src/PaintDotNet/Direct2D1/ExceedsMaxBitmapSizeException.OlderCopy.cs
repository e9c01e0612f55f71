/*
 * An exception type bound to Direct2D1Error.ExceedsMaxBitmapSize. Every public constructor sends
 * that fixed error value to Direct2D1Exception, together with the optional message and inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class ExceedsMaxBitmapSizeException
    : Direct2D1Exception
{
    public ExceedsMaxBitmapSizeException()
        : base(Direct2D1Error.ExceedsMaxBitmapSize)
    {
    }

    public ExceedsMaxBitmapSizeException(string message)
        : base(Direct2D1Error.ExceedsMaxBitmapSize, message)
    {
    }

    public ExceedsMaxBitmapSizeException(Exception innerException)
        : base(Direct2D1Error.ExceedsMaxBitmapSize, innerException)
    {
    }

    public ExceedsMaxBitmapSizeException(string message, Exception innerException)
        : base(Direct2D1Error.ExceedsMaxBitmapSize, message, innerException)
    {
    }

    /// <summary>
    /// Restores a serialized instance by passing info and context to the base unchanged.
    /// </summary>
    protected ExceedsMaxBitmapSizeException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
