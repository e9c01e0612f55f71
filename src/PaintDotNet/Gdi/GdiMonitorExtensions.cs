/*
 * Reads a monitor's DPI of the requested kind, effective by default, from GetDpiForMonitor and
 * returns only the horizontal value, or -1 if the call fails.
 */
using PaintDotNet.HighDpi;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class GdiMonitorExtensions
    {
        public static unsafe int GetDpi(this GdiMonitor monitor, MonitorDpiType dpiType = MonitorDpiType.Effective)
        {
            uint dpiX = 0;
            uint dpiY = 0;

            var hr = Windows.GetDpiForMonitor((HMONITOR)monitor, (MONITOR_DPI_TYPE)dpiType, &dpiX, &dpiY);
            hr.Assert();

            if (!hr.SUCCEEDED)
            {
                // This shouldn't actually happen.
                return -1;
            }

            // The vertical value is read but not returned.
            return (int)dpiX;
        }
    }
}
