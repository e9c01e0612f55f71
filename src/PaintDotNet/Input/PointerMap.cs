/*
 * Holds lookup tables keyed by device handle (device info, the described and configured rects, and
 * the from-HIMETRIC transform) and by cursor ID (device handle). The constructor only creates
 * empty collections. Each lookup here is a plain dictionary read that returns false when the key
 * is absent. Cursor IDs for a pointer ID come straight from Win32 rather than from a map.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input
{
    using Windows = TerraFX.Interop.Windows.Windows;
    // Maintains maps from cursor IDs to devices, and from devices to their info, rects, and HIMETRIC transforms.
    internal sealed unsafe class PointerMap
    {
        /// <summary>
        /// Rented from a pool at construction rather than allocated with new.
        /// </summary>
        private readonly PooledArrayList<RawPointerDeviceInfo> deviceInfos;
        private readonly Dictionary<IntPtr, RawPointerDeviceInfo> deviceToDeviceInfoMap;
        /// <summary>
        /// For each device, holds a pair of rects named Debscribed and Configured.
        /// </summary>
        private readonly Dictionary<IntPtr, (RectInt64 Debscribed, RectInt64 Configured)> deviceToDeviceRectMap;
        private readonly Dictionary<IntPtr, Matrix3x2Double> deviceToFromHimetricTransformMap;
        private readonly Dictionary<int, IntPtr> cursorIDToDeviceMap;
        /// <summary>
        /// Throws if a refresh is entered again while one is running, and uses interlocked
        /// operations for that check.
        /// </summary>
        private readonly ProtectedRegion refreshRegion = new("PointerMap::Refresh", ProtectedRegionOptions.ThrowOnReEntry | ProtectedRegionOptions.UseInterlocked);

        public PointerMap()
        {
            deviceInfos = PooledArrayList<RawPointerDeviceInfo>.Get();
            deviceToDeviceInfoMap = [];
            deviceToDeviceRectMap = [];
            deviceToFromHimetricTransformMap = [];
            cursorIDToDeviceMap = [];
        }

        public bool TryGetCursorIDFromPointerID(int pointerID, out int cursorID)
        {
            uint cursorIDUInt32;
            // A negative pointerID is reinterpreted as a large unsigned value by this cast.
            if (Windows.GetPointerCursorId((uint)pointerID, &cursorIDUInt32))
            {
                cursorID = (int)cursorIDUInt32;
                return true;
            }

            // Zero is only a placeholder on failure, so callers must check the return value and
            // not this value.
            cursorID = 0;
            return false;
        }

        public bool TryGetDeviceInfoFromDevice(IntPtr device, [NotNullWhen(true)] out RawPointerDeviceInfo? deviceInfo)
        {
            return deviceToDeviceInfoMap.TryGetValue(device, out deviceInfo);
        }

        public bool TryGetDeviceFromCursorID(int cursorID, out IntPtr device)
        {
            return cursorIDToDeviceMap.TryGetValue(cursorID, out device);
        }

        public bool TryGetPointerDeviceRects(IntPtr device, out (RectInt64 Debscribed, RectInt64 Configured) rects)
        {
            return deviceToDeviceRectMap.TryGetValue(device, out rects);
        }

        public bool TryGetHimetricTransformForDevice(IntPtr device, out Matrix3x2Double fromHimetricTransform)
        {
            return deviceToFromHimetricTransformMap.TryGetValue(device, out fromHimetricTransform);
        }
    }
}
