/*
 * Exception type for Direct2D1Error.TextEffectIsWrongType. Each public constructor gives
 * Direct2D1Exception that fixed error value, together with whichever message or inner exception
 * the caller supplies.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class TextEffectIsWrongTypeException
    : Direct2D1Exception
{
    public TextEffectIsWrongTypeException()
        : base(Direct2D1Error.TextEffectIsWrongType)
    {
    }

    public TextEffectIsWrongTypeException(string message)
        : base(Direct2D1Error.TextEffectIsWrongType, message)
    {
    }

    public TextEffectIsWrongTypeException(Exception innerException)
        : base(Direct2D1Error.TextEffectIsWrongType, innerException)
    {
    }

    public TextEffectIsWrongTypeException(string message, Exception innerException)
        : base(Direct2D1Error.TextEffectIsWrongType, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization path that forwards info and context to the base without setting an error
    /// value.
    /// </summary>
    protected TextEffectIsWrongTypeException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
