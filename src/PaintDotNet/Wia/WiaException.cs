using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Wia
{
    /// <summary>
    /// Base of the scanner (WIA) errors: the HResult is the WiaError value, and each WiaError member
    /// names its exception type, which ExceptionFactory creates for that HRESULT.
    /// </summary>
    internal abstract class WiaException
        : InteropException
    {
        public WiaError WiaError => (WiaError)this.HResult;

        internal WiaException(WiaError error)
            : this(error, message: null, innerException: null)
        {
        }

        internal WiaException(WiaError error, string? message)
            : this(error, message, innerException: null)
        {
        }

        internal WiaException(WiaError error, Exception? innerException)
            : this(error, message: null, innerException)
        {
        }

        internal WiaException(WiaError error, string? message, Exception? innerException)
            : base(message, innerException, (int)error)
        {
        }
    }
}
