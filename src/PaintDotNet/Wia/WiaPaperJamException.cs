/*
 * Exception tied to WiaError.PaperJam; all constructors pass this fixed code to the WiaException
 * base and add an optional message, an optional inner exception, or both.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaPaperJamException
        : WiaException
    {
        public WiaPaperJamException()
            : base(WiaError.PaperJam)
        {
        }

        public WiaPaperJamException(string message)
            : base(WiaError.PaperJam, message)
        {
        }

        public WiaPaperJamException(Exception innerException)
            : base(WiaError.PaperJam, innerException)
        {
        }

        public WiaPaperJamException(string message, Exception innerException)
            : base(WiaError.PaperJam, message, innerException)
        {
        }
    }
}
