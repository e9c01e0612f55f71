using PaintDotNet.Collections;
using PaintDotNet.Gdi;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed unsafe class RawPointerDeviceInfo
    {
        public IntPtr Device { get; private set; }
        public PointerDeviceType PointerDeviceType { get; private set; }
        public GdiMonitor Monitor { get; private set; }

        // This is the maximum number of simultaneous touches that the device as a whole supports.
        // The number of contacts that are served by the device at any given time is limited by
        // its whole-device resources.
        // The maximum number of contacts is always greater than or equal to 1.
        public int MaxActiveContacts { get; private set; }

        // String containing the manufacturer and product name, separated by a semicolon.
        public string? Product { get; private set; }

        internal RawPointerDeviceInfo(
            IntPtr device,
            PointerDeviceType pointerDeviceType,
            GdiMonitor monitor,
            int maxActiveContacts,
            string? product)
        {
            Device = device;
            PointerDeviceType = pointerDeviceType;
            Monitor = monitor;
            MaxActiveContacts = maxActiveContacts;
            Product = product;
        }

        /// <summary>
        /// Follows the usual Windows pattern of calling twice: the first call gets the count, and
        /// the second fills a buffer of that size. A failed call never throws; it gives back an
        /// empty list. The caller owns the returned list and must dispose it.
        /// </summary>
        public IPooledList<RawPointerDeviceCursorInfo> GetCursorInfos()
        {
            uint cursorInfoCount = 0;
            if (Windows.GetPointerDeviceCursors((HANDLE)Device, &cursorInfoCount, null))
            {
                PooledNativeList<RawPointerDeviceCursorInfo> cursorInfos = PooledNativeList<RawPointerDeviceCursorInfo>.Get();
                // The checked cast throws rather than wrapping if the count does not fit in an
                // int.
                cursorInfos.Count = checked((int)cursorInfoCount);
                using (ExtentPtrHandle<RawPointerDeviceCursorInfo> extentHandle = cursorInfos.AcquireExtent())
                {
                    // The extent is filled in place, so the count must be set before the extent is
                    // acquired.
                    if (Windows.GetPointerDeviceCursors((HANDLE)Device, &cursorInfoCount, (POINTER_DEVICE_CURSOR_INFO*)extentHandle.Extent.Ptr))
                    {
                        return cursorInfos;
                    }
                }

                // The list is disposed only when the second call fails. On success it belongs to
                // the caller.
                cursorInfos.Dispose();
            }

            // Fallback to empty list on failure.
            return PooledNativeList<RawPointerDeviceCursorInfo>.Get();
        }
    }
}
