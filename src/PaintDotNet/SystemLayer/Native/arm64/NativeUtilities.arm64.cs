/*
 * Turns HRESULT codes from native calls into managed errors. The ThrowOnError overloads run a
 * cheap inline test. They call the non-inlined ThrowOnErrorImpl only when hr is negative or an
 * error-info object was supplied, and it builds an InteropErrorInfo through CreateErrorInfoImpl
 * and calls ThrowIfError on it. The CreateErrorInfo overloads return that info without throwing
 * and take a fast path on success. ThrowOnErrorOrNull also rejects a successful call that produced
 * no object.
 */
using PaintDotNet.Interop;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable SA1401 // Fields should be private

namespace PaintDotNet.SystemLayer.Native.arm64
{
    internal static partial class NativeUtilities
    {
        /// <summary>
        /// Kept out of line so the rarely taken error path stays out of callers; it repeats the
        /// callers' test, so it still behaves correctly if called directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe void ThrowOnErrorImpl(int hr, sbyte* szHr, global::TerraFX.Interop.Windows.IUnknown* pFxErrorInfo)
        {
            // A non-null error-info object counts as an error even when hr is a success code.
            if ((hr < 0) || (pFxErrorInfo != null))
            {
                var errorInfo = CreateErrorInfoImpl(hr, szHr, pFxErrorInfo);
                errorInfo.ThrowIfError();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe void ThrowOnSuccessButNull(int hr, sbyte* szHr)
        {
            // Only a success code reaches the throw; hr appears as a signed decimal, e.g. 0, and
            // szHr is read as an ANSI C string for the message.
            if (hr >= 0)
            {
                var sz = Marshal.PtrToStringAnsi((IntPtr)szHr);
                throw new InternalErrorException($"SUCCEEDED(hr = {hr}) but got NULL from {sz}");
            }
        }

        internal static unsafe InteropErrorInfo CreateErrorInfo(
            int hr,
            sbyte* szHr,
            global::TerraFX.Interop.Windows.IUnknown* pFxErrorInfo)
        {
            if (hr >= 0 && pFxErrorInfo == null)
            {
                // Success with no error-info object takes the fast path: a plain InteropErrorInfo
                // with zero as its second argument.
                return new InteropErrorInfo(hr, 0L);
            }

            return CreateErrorInfoImpl(hr, szHr, pFxErrorInfo);
        }

        internal static unsafe InteropErrorInfo CreateErrorInfo(
            int hr,
            sbyte* szHr)
        {
            if (hr >= 0)
            {
                return new InteropErrorInfo(hr, 0L);
            }

            return CreateErrorInfoImpl(hr, szHr, null);
        }

        internal static unsafe InteropErrorInfo CreateErrorInfo(int hr)
        {
            if (hr >= 0)
            {
                return new InteropErrorInfo(hr, 0L);
            }

            return CreateErrorInfoImpl(hr, null, null);
        }

        internal static unsafe void ThrowOnError(int hr, sbyte* szHr, global::TerraFX.Interop.Windows.IUnknown* pFxErrorInfo)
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
            if (hr < 0)
            {
                ThrowOnErrorImpl(hr, szHr, null);
            }

            // Checked after the failure test, so a negative hr goes to ThrowOnErrorImpl first;
            // ThrowOnSuccessButNull itself throws only for a non-negative hr, e.g. hr = 0 with a
            // null object.
            if (pObject == null)
            {
                ThrowOnSuccessButNull(hr, szHr);
            }
        }
    }
}
