using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Turns a failed HRESULT into the exception that .NET uses for it (E_OUTOFMEMORY into
    /// <see cref="OutOfMemoryException"/>, E_INVALIDARG into <see cref="ArgumentException"/>,
    /// E_NOTIMPL into <see cref="NotImplementedException"/>, others into
    /// <see cref="COMException"/> ...), with the caller's message and the thrower's tag. Success
    /// codes (0 and above) throw nothing.
    /// </summary>
    internal static class ExceptionFactory
    {
        /// <summary>
        /// Tells GetExceptionForHR to ignore the thread's IErrorInfo, which may be left over from
        /// an unrelated call.
        /// </summary>
        private static readonly IntPtr ignoreErrorInfo = new IntPtr(-1);

        public static void ThrowOnError(int hr, string? message, Exception? innerException)
        {
            ThrowOnError(hr, message, null, innerException);
        }

        public static void ThrowOnError(int hr, string? message, string? messageTag, Exception? innerException)
        {
            if (hr < 0)
            {
                throw Create(hr, message, messageTag, innerException);
            }
        }

        public static void ThrowOnError(IExceptionThrowerInfo throwerInfo, int hr, string? message, Exception? innerException)
        {
            if (hr < 0)
            {
                throw Create(hr, message, throwerInfo?.GetExceptionMessageStaticTag(), innerException);
            }
        }

        public static Exception CreateFromHR(int hr, string? message)
        {
            return Create(hr, message, null, null);
        }

        private static Exception Create(int hr, string? message, string? messageTag, Exception? innerException)
        {
            // What .NET maps this HRESULT to; its message is the system's text for the code.
            Exception mapped = Marshal.GetExceptionForHR(hr, ignoreErrorInfo) ?? new COMException(null, hr);

            string text = message ?? mapped.Message;
            if (!string.IsNullOrEmpty(messageTag))
            {
                text = $"{messageTag}: {text}";
            }

            text = $"{text} (HRESULT 0x{hr:X8})";

            Exception result = mapped switch
            {
                OutOfMemoryException => new OutOfMemoryException(text, innerException),
                ArgumentNullException => new ArgumentNullException(text, innerException),
                ArgumentException => new ArgumentException(text, innerException),
                NotImplementedException => new NotImplementedException(text, innerException),
                NotSupportedException => new NotSupportedException(text, innerException),
                InvalidCastException => new InvalidCastException(text, innerException),
                UnauthorizedAccessException => new UnauthorizedAccessException(text, innerException),
                OperationCanceledException => new OperationCanceledException(text, innerException),
                System.IO.FileNotFoundException => new System.IO.FileNotFoundException(text, innerException),
                System.IO.DirectoryNotFoundException => new System.IO.DirectoryNotFoundException(text, innerException),
                System.IO.IOException => new System.IO.IOException(text, innerException),
                InvalidOperationException => new InvalidOperationException(text, innerException),
                _ => new COMException(text, innerException),
            };

            result.HResult = hr;
            return result;
        }
    }
}
