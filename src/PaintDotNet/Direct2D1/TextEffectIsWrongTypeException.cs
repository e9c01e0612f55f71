/*
 * Exception for the Direct2D1Error.TextEffectIsWrongType code. Every constructor hands that fixed
 * code to the Direct2D1Exception base, together with whichever of message and inner exception the
 * caller supplied.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class TextEffectIsWrongTypeException : Direct2D1Exception
    {
        public TextEffectIsWrongTypeException()
            : base(Direct2D1Error.TextEffectIsWrongType)
        {
        }

        public TextEffectIsWrongTypeException(string? message)
            : base(Direct2D1Error.TextEffectIsWrongType, message)
        {
        }

        public TextEffectIsWrongTypeException(Exception? innerException)
            : base(Direct2D1Error.TextEffectIsWrongType, innerException)
        {
        }

        public TextEffectIsWrongTypeException(string? message, Exception? innerException)
            : base(Direct2D1Error.TextEffectIsWrongType, message, innerException)
        {
        }
    }
}
