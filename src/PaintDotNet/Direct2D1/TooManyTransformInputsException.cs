/*
 * Exception for the Direct2D1Error.TooManyTransformInputs code. Its four constructors all give the
 * Direct2D1Exception base that fixed code, plus whichever optional message and inner exception
 * were passed in.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class TooManyTransformInputsException : Direct2D1Exception
    {
        public TooManyTransformInputsException()
            : base(Direct2D1Error.TooManyTransformInputs)
        {
        }

        public TooManyTransformInputsException(string? message)
            : base(Direct2D1Error.TooManyTransformInputs, message)
        {
        }

        public TooManyTransformInputsException(Exception? innerException)
            : base(Direct2D1Error.TooManyTransformInputs, innerException)
        {
        }

        public TooManyTransformInputsException(string? message, Exception? innerException)
            : base(Direct2D1Error.TooManyTransformInputs, message, innerException)
        {
        }
    }
}
