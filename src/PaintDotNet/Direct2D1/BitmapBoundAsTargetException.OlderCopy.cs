/*
 * Defines an exception type for the Direct2D1Error.BitmapBoundAsTarget case, so callers can catch
 * that one error by type. Every public constructor passes that fixed error value to the
 * Direct2D1Exception base.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class BitmapBoundAsTargetException
    : Direct2D1Exception
{
    public BitmapBoundAsTargetException()
        : base(Direct2D1Error.BitmapBoundAsTarget)
    {
    }

    public BitmapBoundAsTargetException(string message)
        : base(Direct2D1Error.BitmapBoundAsTarget, message)
    {
    }

    public BitmapBoundAsTargetException(Exception innerException)
        : base(Direct2D1Error.BitmapBoundAsTarget, innerException)
    {
    }

    public BitmapBoundAsTargetException(string message, Exception innerException)
        : base(Direct2D1Error.BitmapBoundAsTarget, message, innerException)
    {
    }

    /// <summary>
    /// The deserialization constructor passes info and context straight to the base and sets no
    /// error value of its own.
    /// </summary>
    protected BitmapBoundAsTargetException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
