/*
 * Exception type that maps Direct2D1Error.PrintFormatNotSupported to a catchable class. Each
 * public overload hands that fixed value to Direct2D1Exception along with any message or inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class PrintFormatNotSupportedException
    : Direct2D1Exception
{
    public PrintFormatNotSupportedException()
        : base(Direct2D1Error.PrintFormatNotSupported)
    {
    }

    public PrintFormatNotSupportedException(string message)
        : base(Direct2D1Error.PrintFormatNotSupported, message)
    {
    }

    public PrintFormatNotSupportedException(Exception innerException)
        : base(Direct2D1Error.PrintFormatNotSupported, innerException)
    {
    }

    public PrintFormatNotSupportedException(string message, Exception innerException)
        : base(Direct2D1Error.PrintFormatNotSupported, message, innerException)
    {
    }

    /// <summary>
    /// Restores serialized state through the base only; no error value is set here.
    /// </summary>
    protected PrintFormatNotSupportedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
