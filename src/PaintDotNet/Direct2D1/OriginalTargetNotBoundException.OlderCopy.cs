/*
 * Exception type for Direct2D1Error.OriginalTargetNotBound. All public constructors supply that
 * fixed error value to Direct2D1Exception, so the case is distinguishable by type alone.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class OriginalTargetNotBoundException
    : Direct2D1Exception
{
    public OriginalTargetNotBoundException()
        : base(Direct2D1Error.OriginalTargetNotBound)
    {
    }

    public OriginalTargetNotBoundException(string message)
        : base(Direct2D1Error.OriginalTargetNotBound, message)
    {
    }

    public OriginalTargetNotBoundException(Exception innerException)
        : base(Direct2D1Error.OriginalTargetNotBound, innerException)
    {
    }

    public OriginalTargetNotBoundException(string message, Exception innerException)
        : base(Direct2D1Error.OriginalTargetNotBound, message, innerException)
    {
    }

    /// <summary>
    /// Forwards info and context to the base during deserialization and sets no error value.
    /// </summary>
    protected OriginalTargetNotBoundException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
