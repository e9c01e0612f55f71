using System;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native
{
    /// <summary>
    /// The error of a failed native call, shared by the NativeUtilities of each architecture (x86,
    /// x64, arm64).
    /// </summary>
    internal static class NativeErrorInfo
    {
        private const int E_FAIL_HR = unchecked((int)0x80004005);

        /// <summary>
        /// IID of IErrorInfo, the COM error object that carries the description of a failure.
        /// </summary>
        private static readonly Guid IID_IErrorInfo = new Guid(0x1CF2B120, 0x547D, 0x101B, 0x8E, 0x65, 0x08, 0x00, 0x2B, 0x2B, 0xD1, 0x19);

        /// <summary>
        /// The exception for hr, with the description of the error object that the call handed
        /// back (pFxErrorInfo) when it has one, and the name of the call (szHr) when the exception
        /// has no description of its own. An error object that came with a success code still
        /// stands for a failure (E_FAIL).
        /// </summary>
        internal static unsafe InteropErrorInfo Create(int hr, sbyte* szHr, IUnknown* pFxErrorInfo)
        {
            int errorHr = (hr < 0) ? hr : E_FAIL_HR;
            IntPtr pErrorInfo = -1; // -1: ignore the thread's current error object
            if (pFxErrorInfo != null)
            {
                Marshal.QueryInterface((IntPtr)pFxErrorInfo, in IID_IErrorInfo, out pErrorInfo);
            }

            Exception? exception;
            try
            {
                exception = Marshal.GetExceptionForHR(errorHr, pErrorInfo);
            }
            finally
            {
                if (pErrorInfo != -1 && pErrorInfo != IntPtr.Zero)
                {
                    Marshal.Release(pErrorInfo);
                }
            }

            if (szHr != null && exception is not null && exception.GetType() == typeof(COMException))
            {
                string call = Marshal.PtrToStringAnsi((IntPtr)szHr)!;
                exception = new COMException($"{call} failed: {exception.Message}", errorHr);
            }

            return new InteropErrorInfo(errorHr, 0, exception);
        }
    }
}
