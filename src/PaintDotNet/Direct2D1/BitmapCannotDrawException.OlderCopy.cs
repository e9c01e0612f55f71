/*
 * Gives Direct2D1Error.BitmapCannotDraw its own exception type. Each public constructor forwards
 * that fixed value, plus any message or inner exception, to Direct2D1Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class BitmapCannotDrawException
    : Direct2D1Exception
{
    public BitmapCannotDrawException()
        : base(Direct2D1Error.BitmapCannotDraw)
    {
    }

    public BitmapCannotDrawException(string message)
        : base(Direct2D1Error.BitmapCannotDraw, message)
    {
    }

    public BitmapCannotDrawException(Exception innerException)
        : base(Direct2D1Error.BitmapCannotDraw, innerException)
    {
    }

    public BitmapCannotDrawException(string message, Exception innerException)
        : base(Direct2D1Error.BitmapCannotDraw, message, innerException)
    {
    }

    /// <summary>
    /// Serialization path: only info and context reach the base here, and no error value is set.
    /// </summary>
    protected BitmapCannotDrawException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
