/*
 * Signals that execution reached a path believed impossible; every constructor funnels into the
 * two-argument one, which sets a fixed HResult.
 */
using System;

namespace PaintDotNet
{
    internal sealed class UnreachableCodeException
        : Exception
    {
        /// <summary>
        /// A null message lets the base Exception supply its default text.
        /// </summary>
        public UnreachableCodeException()
            : this(null, null)
        {
        }

        public UnreachableCodeException(string? message)
            : this(message, null)
        {
        }

        public UnreachableCodeException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public UnreachableCodeException(string? message, Exception? innerException)
            : base(message, innerException)
        {
            // The Win32 internal-error code is wrapped as an HRESULT, and unchecked is needed
            // because the literal exceeds int.MaxValue.
            const int HRESULT_ERROR_INTERNAL_ERROR = unchecked((int)0x8007054F);
            HResult = HRESULT_ERROR_INTERNAL_ERROR;
        }
    }
}
