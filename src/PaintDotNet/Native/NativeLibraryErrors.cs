/*
 * Turns failures reported by a native library into managed exceptions that name the library and
 * the operation, using caller-supplied functions to read the library's last error text and to
 * build the exception.
 */
using PaintDotNet.Interop;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native
{
    internal sealed class NativeLibraryErrors
    {
        private readonly string libraryName;
        private readonly Func<nint, nint> getLastError;
        private readonly Func<string, Exception> createException;

        public NativeLibraryErrors(
            string libraryName,
            Func<nint, nint> getLastError,
            Func<string, Exception> createException)
        {
            this.libraryName = libraryName;
            this.getLastError = getLastError;
            this.createException = createException;
        }

        /// <summary>
        /// Converts an exception caught in a callback into the HRESULT handed back to native code:
        /// its own HResult if that is a failure, else a fixed failure code, so the result is always
        /// a failure.
        /// </summary>
        public static int GetCallbackFailureHResult(Exception ex)
        {
            HRESULT hr = (HRESULT)ex.HResult;
            return hr.FAILED ? (int)hr : unchecked((int)0x80131604);
        }

        /// <summary>
        /// A failure with nothing captured in the tunnel is reported from the library's last error;
        /// otherwise the tunnel decides, given hr, whether to throw.
        /// </summary>
        public void ThrowOnError(ExceptionTunnel exTunnel, nint structPtr, HRESULT hr, string operation)
        {
            if (hr.FAILED && !exTunnel.HasError)
            {
                this.ThrowLastError(structPtr, hr, operation);
            }

            exTunnel.ThrowOnError(hr);
        }

        [DoesNotReturn]
        public void ThrowLastError(nint structPtr, HRESULT hr, string operation)
        {
            // Only E_FAIL carries a message from the library; other failures throw through
            // hr.ThrowOnError, and a success code that reaches this point is unexpected.
            if (hr != E.E_FAIL)
            {
                hr.ThrowOnError();
                throw new UnreachableException($"{this.libraryName} error in {operation}: unexpected success code 0x{(int)hr:X8}");
            }

            // getLastError maps the struct pointer to an ANSI string pointer; zero means no
            // message, which gives the shorter text.
            nint ptr = this.getLastError(structPtr);

            string? message = ptr != 0
                ? Marshal.PtrToStringAnsi(ptr)
                : null;

            string exMsg = message is not null
                ? $"{this.libraryName} error in {operation}: {message}"
                : $"{this.libraryName} error in {operation}";

            throw this.createException(exMsg);
        }
    }
}
