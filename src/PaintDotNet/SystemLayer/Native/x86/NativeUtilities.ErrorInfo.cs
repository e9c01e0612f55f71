/*
 * Builds the x86 error info by passing the result code, its text and the native error object to
 * NativeErrorInfo.Create.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86
{
    internal static partial class NativeUtilities
    {
        private static unsafe InteropErrorInfo CreateErrorInfoImpl(int hr, sbyte* szHr, IUnknown* pFxErrorInfo)
        {
            return NativeErrorInfo.Create(hr, szHr, pFxErrorInfo);
        }
    }
}
