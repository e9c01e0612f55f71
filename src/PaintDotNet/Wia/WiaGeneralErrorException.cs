/*
 * Exception whose code is always WiaError.GeneralError; its constructors pass that code to the
 * WiaException base together with an optional message, an optional inner exception, or both.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaGeneralErrorException
        : WiaException
    {
        public WiaGeneralErrorException()
            : base(WiaError.GeneralError)
        {
        }

        public WiaGeneralErrorException(string message)
            : base(WiaError.GeneralError, message)
        {
        }

        public WiaGeneralErrorException(Exception innerException)
            : base(WiaError.GeneralError, innerException)
        {
        }

        public WiaGeneralErrorException(string message, Exception innerException)
            : base(WiaError.GeneralError, message, innerException)
        {
        }
    }
}
