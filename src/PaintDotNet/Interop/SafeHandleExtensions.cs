/*
 * Extension methods that build a SafeHandleValue from a SafeHandle, or the generic
 * SafeHandleValue<THANDLE> from a typed SafeHandle<THANDLE>; each call constructs a new value and
 * does nothing else.
 */
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop
{
    internal static class SafeHandleExtensions
    {
        public static SafeHandleValue UseHandle(this SafeHandle safeHandle)
        {
            return new SafeHandleValue(safeHandle);
        }

        public static SafeHandleValue<THANDLE> UseHandleT<THANDLE>(this SafeHandle<THANDLE> safeHandle)
            where THANDLE : unmanaged
        {
            return new SafeHandleValue<THANDLE>(safeHandle);
        }
    }
}
