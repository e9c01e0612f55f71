/*
 * Exception for the Direct2D1Error.TooManyShaderElements code. Each constructor supplies that
 * fixed code to the Direct2D1Exception base, with the caller's message, inner exception, both or
 * neither passed on unchanged.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class TooManyShaderElementsException : Direct2D1Exception
    {
        public TooManyShaderElementsException()
            : base(Direct2D1Error.TooManyShaderElements)
        {
        }

        public TooManyShaderElementsException(string? message)
            : base(Direct2D1Error.TooManyShaderElements, message)
        {
        }

        public TooManyShaderElementsException(Exception? innerException)
            : base(Direct2D1Error.TooManyShaderElements, innerException)
        {
        }

        public TooManyShaderElementsException(string? message, Exception? innerException)
            : base(Direct2D1Error.TooManyShaderElements, message, innerException)
        {
        }
    }
}
