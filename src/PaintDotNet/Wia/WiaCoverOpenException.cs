/*
 * Exception tied to WiaError.CoverOpen; each constructor forwards that code to WiaException along
 * with whatever message or inner exception it receives, so callers choose only the extra detail.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaCoverOpenException
        : WiaException
    {
        public WiaCoverOpenException()
            : base(WiaError.CoverOpen)
        {
        }

        public WiaCoverOpenException(string message)
            : base(WiaError.CoverOpen, message)
        {
        }

        public WiaCoverOpenException(Exception innerException)
            : base(WiaError.CoverOpen, innerException)
        {
        }

        public WiaCoverOpenException(string message, Exception innerException)
            : base(WiaError.CoverOpen, message, innerException)
        {
        }
    }
}
