/*
 * Turns HRESULTs and optional native error objects into InteropErrorInfo values or thrown
 * exceptions. The ThrowOnError overloads test the failure condition themselves and only then call
 * the NoInlining ThrowOnErrorImpl, which builds error info through CreateErrorInfoImpl and asks it
 * to throw. CreateErrorInfo likewise skips that call on plain success.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;


namespace PaintDotNet.SystemLayer.Native.x86
{
    internal static partial class NativeUtilities
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe void ThrowOnErrorImpl(int hr, sbyte* szHr, IUnknown* pFxErrorInfo)
        {
            // An error object forces the error path even when hr succeeded, for example hr 0 with
            // a non-null pFxErrorInfo.
            if ((hr < 0) || (pFxErrorInfo != null))
            {
                InteropErrorInfo errorInfo = CreateErrorInfoImpl(hr, szHr, pFxErrorInfo);
                errorInfo.ThrowIfError();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe void ThrowOnSuccessButNull(int hr, sbyte* szHr)
        {
            // Throws only when hr succeeded; a failing hr returns here without throwing.
            if (hr >= 0)
            {
                string szHrString = Marshal.PtrToStringAnsi((IntPtr)szHr)!;
                throw new InternalErrorException($"SUCCEEDED(hr = {hr}) but got NULL from {szHrString}");
            }
        }

        internal static unsafe InteropErrorInfo CreateErrorInfo(int hr, sbyte* szHr, IUnknown* pFxErrorInfo)
        {
            // Success with no error object yields InteropErrorInfo(hr, 0, null) without calling
            // CreateErrorInfoImpl.
            if ((hr >= 0) && (pFxErrorInfo == null))
            {
                return new(hr, 0, null);
            }
            else
            {
                return CreateErrorInfoImpl(hr, szHr, pFxErrorInfo);
            }
        }

        internal static unsafe InteropErrorInfo CreateErrorInfo(int hr, sbyte* szHr)
        {
            if (hr >= 0)
            {
                return new(hr, 0, null);
            }
            else
            {
                return CreateErrorInfoImpl(hr, szHr, null);
            }
        }

        internal static unsafe InteropErrorInfo CreateErrorInfo(int hr)
        {
            if (hr >= 0)
            {
                return new(hr, 0, null);
            }
            else
            {
                return CreateErrorInfoImpl(hr, null, null);
            }
        }

        internal static unsafe void ThrowOnError(int hr, sbyte* szHr, IUnknown* pFxErrorInfo)
        {
            if ((hr < 0) || (pFxErrorInfo != null))
            {
                ThrowOnErrorImpl(hr, szHr, pFxErrorInfo);
            }
        }

        internal static unsafe void ThrowOnError(int hr, sbyte* szHr)
        {
            if (hr < 0)
            {
                ThrowOnErrorImpl(hr, szHr, null);
            }
        }

        internal static unsafe void ThrowOnError(int hr)
        {
            if (hr < 0)
            {
                ThrowOnErrorImpl(hr, null, null);
            }
        }

        internal static unsafe void ThrowOnErrorOrNull(int hr, sbyte* szHr, void* pObject)
        {
            // Failure is checked before null, so a failing hr goes through ThrowOnErrorImpl first,
            // and ThrowOnSuccessButNull throws only for a successful hr with a null object.
            if (hr < 0)
            {
                ThrowOnErrorImpl(hr, szHr, null);
            }

            if (pObject == null)
            {
                ThrowOnSuccessButNull(hr, szHr);
            }
        }
    }
}
