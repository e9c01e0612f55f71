/*
 * Exception type for Direct2D1Error.TooManyTransformInputs. Every public overload forwards that
 * fixed error value to Direct2D1Exception, differing only in the message and inner exception it
 * carries.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class TooManyTransformInputsException
    : Direct2D1Exception
{
    public TooManyTransformInputsException()
        : base(Direct2D1Error.TooManyTransformInputs)
    {
    }

    public TooManyTransformInputsException(string message)
        : base(Direct2D1Error.TooManyTransformInputs, message)
    {
    }

    public TooManyTransformInputsException(Exception innerException)
        : base(Direct2D1Error.TooManyTransformInputs, innerException)
    {
    }

    public TooManyTransformInputsException(string message, Exception innerException)
        : base(Direct2D1Error.TooManyTransformInputs, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor: info and context reach the base unchanged, and no error value
    /// is set.
    /// </summary>
    protected TooManyTransformInputsException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
