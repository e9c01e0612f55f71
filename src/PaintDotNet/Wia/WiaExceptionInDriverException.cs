/*
 * Exception for WiaError.ExceptionInDriver: whichever constructor is used, the WiaException base
 * receives that code, followed by the optional message and inner exception, so the type itself
 * fixes the error code.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaExceptionInDriverException
        : WiaException
    {
        public WiaExceptionInDriverException()
            : base(WiaError.ExceptionInDriver)
        {
        }

        public WiaExceptionInDriverException(string message)
            : base(WiaError.ExceptionInDriver, message)
        {
        }

        public WiaExceptionInDriverException(Exception innerException)
            : base(WiaError.ExceptionInDriver, innerException)
        {
        }

        public WiaExceptionInDriverException(string message, Exception innerException)
            : base(WiaError.ExceptionInDriver, message, innerException)
        {
        }
    }
}
