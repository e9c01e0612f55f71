/*
 * Exception for the Direct2D1Error.TextRendererNotReleased code. All four constructors forward
 * that fixed code to the Direct2D1Exception base, passing along an optional message and an
 * optional inner exception exactly as received.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class TextRendererNotReleasedException : Direct2D1Exception
    {
        public TextRendererNotReleasedException()
            : base(Direct2D1Error.TextRendererNotReleased)
        {
        }

        public TextRendererNotReleasedException(string? message)
            : base(Direct2D1Error.TextRendererNotReleased, message)
        {
        }

        public TextRendererNotReleasedException(Exception? innerException)
            : base(Direct2D1Error.TextRendererNotReleased, innerException)
        {
        }

        public TextRendererNotReleasedException(string? message, Exception? innerException)
            : base(Direct2D1Error.TextRendererNotReleased, message, innerException)
        {
        }
    }
}
