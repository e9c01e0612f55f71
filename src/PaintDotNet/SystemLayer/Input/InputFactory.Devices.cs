/*
 * Reads the pointer devices reported by Windows' GetPointerDevices into RawPointerDeviceInfo
 * records, and creates sources for device-change events. The list-returning overload builds a
 * fresh list and delegates to the overload that fills a caller's list.
 */
using PaintDotNet.Gdi;
using PaintDotNet.Input;
using System;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Input
{
    using Windows = TerraFX.Interop.Windows.Windows;

    internal sealed unsafe partial class InputFactory
    {
        /// <summary>
        /// Each call returns a new, unregistered source; the caller must register a window with it
        /// and dispose it.
        /// </summary>
        public IRawPointerDeviceChangeEventSource CreateRawPointerDeviceChangeEventSource()
        {
            return new RawPointerDeviceChangeEventSource();
        }

        public IReadOnlyList<RawPointerDeviceInfo> GetRawPointerDevices()
        {
            List<RawPointerDeviceInfo> result = new List<RawPointerDeviceInfo>();
            GetRawPointerDevices(result);
            return result;
        }

        /// <summary>
        /// Calls GetPointerDevices twice: the first call gets the count, the second fills a buffer
        /// of that size. On failure nothing is added.
        /// </summary>
        public void GetRawPointerDevices(IList<RawPointerDeviceInfo> result)
        {
            ArgumentNullException.ThrowIfNull(result);

            uint deviceCount = 0;
            // With a null buffer the call only reports the count; zero devices returns with
            // nothing added.
            if (!Windows.GetPointerDevices(&deviceCount, null) || deviceCount == 0)
            {
                return;
            }

            POINTER_DEVICE_INFO[] deviceInfos = new POINTER_DEVICE_INFO[deviceCount];
            // The array is pinned so the native call can write into it directly.
            fixed (POINTER_DEVICE_INFO* pDeviceInfos = deviceInfos)
            {
                if (!Windows.GetPointerDevices(&deviceCount, pDeviceInfos))
                {
                    return;
                }

                // A device may have gone between the two calls, so the second count is the one
                // that holds.
                int count = Math.Min(checked((int)deviceCount), deviceInfos.Length);
                for (int i = 0; i < count; ++i)
                {
                    POINTER_DEVICE_INFO* pInfo = pDeviceInfos + i;
                    // The product name is a fixed character buffer; the string ends at its first
                    // null character.
                    string product = new string(pInfo->productString);
                    // An empty product name is stored as null rather than as an empty string.
                    result.Add(new RawPointerDeviceInfo(
                        (IntPtr)pInfo->device,
                        (PointerDeviceType)pInfo->pointerDeviceType,
                        new GdiMonitor(pInfo->monitor),
                        pInfo->maxActiveContacts,
                        product.Length == 0 ? null : product));
                }
            }
        }
    }
}
