/*
 * Exception for the Direct2D1Error.WrongFactory code. All constructors hand that fixed code to the
 * Direct2D1Exception base, with the optional message and inner exception forwarded as given.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class WrongFactoryException : Direct2D1Exception
    {
        public WrongFactoryException()
            : base(Direct2D1Error.WrongFactory)
        {
        }

        public WrongFactoryException(string? message)
            : base(Direct2D1Error.WrongFactory, message)
        {
        }

        public WrongFactoryException(Exception? innerException)
            : base(Direct2D1Error.WrongFactory, innerException)
        {
        }

        public WrongFactoryException(string? message, Exception? innerException)
            : base(Direct2D1Error.WrongFactory, message, innerException)
        {
        }
    }
}
