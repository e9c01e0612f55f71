/*
 * Exception for WiaError.PaperEmpty: the WiaException base always receives that code first, then
 * the optional message and inner exception, whichever of the four constructors the caller picks.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaPaperEmptyException
        : WiaException
    {
        public WiaPaperEmptyException()
            : base(WiaError.PaperEmpty)
        {
        }

        public WiaPaperEmptyException(string message)
            : base(WiaError.PaperEmpty, message)
        {
        }

        public WiaPaperEmptyException(Exception innerException)
            : base(WiaError.PaperEmpty, innerException)
        {
        }

        public WiaPaperEmptyException(string message, Exception innerException)
            : base(WiaError.PaperEmpty, message, innerException)
        {
        }
    }
}
