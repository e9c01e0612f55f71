/*
 * Exception for the Direct2D1Error.WrongResourceDomain code. Each of the four constructors passes
 * that fixed code to the Direct2D1Exception base, adding the caller's message, inner exception,
 * both or neither.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class WrongResourceDomainException : Direct2D1Exception
    {
        public WrongResourceDomainException()
            : base(Direct2D1Error.WrongResourceDomain)
        {
        }

        public WrongResourceDomainException(string? message)
            : base(Direct2D1Error.WrongResourceDomain, message)
        {
        }

        public WrongResourceDomainException(Exception? innerException)
            : base(Direct2D1Error.WrongResourceDomain, innerException)
        {
        }

        public WrongResourceDomainException(string? message, Exception? innerException)
            : base(Direct2D1Error.WrongResourceDomain, message, innerException)
        {
        }
    }
}
