using PaintDotNet.Dxgi;
using PaintDotNet.Gdi;
using PaintDotNet.Resources;
using System;
using System.Globalization;

namespace PaintDotNet.Settings.UI
{
    internal sealed partial class GraphicsSettingsPage
    {
        /// <summary>
        /// The status line under the acceleration switch: which adapter draws the user interface.
        /// With acceleration off it is the CPU; with it on, the adapter of the display that shows
        /// the window (when the program follows the window's display), or else the system's
        /// default adapter, by its DXGI description. Runs on a pool thread.
        /// </summary>
        private static InfoTextLines GetInfoTextLines(
            nint hwnd,
            bool enableHWAcceleration,
            bool enableUseGpuOfDisplayWithWindow)
        {
            if (!enableHWAcceleration)
            {
                return new InfoTextLines
                {
                    Line1 = PdnResources.GetString("SettingsDialog.Graphics.InfoText.HardwareAccelerationDisabled")
                        ?? "Hardware acceleration is off: the CPU draws the user interface."
                };
            }

            string adapterDescription;

            try
            {
                using IDxgiFactory7 factory = DxgiFactory7.CreateRef();
                adapterDescription = (enableUseGpuOfDisplayWithWindow ? TryGetAdapterDescriptionOfWindow(factory, hwnd) : null)
                    ?? GetDefaultAdapterDescription(factory);
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                adapterDescription = $"{ex.GetType().Name}: {ex.Message}";
            }

            string format = PdnResources.GetString("SettingsDialog.Graphics.InfoText.Adapter.Format")
                ?? "The user interface is drawn by: {0}";

            return new InfoTextLines
            {
                Line1 = string.Format(CultureInfo.CurrentCulture, format, adapterDescription)
            };
        }

        private static string GetDefaultAdapterDescription(IDxgiFactory7 factory)
        {
            using IDxgiAdapter adapter = factory.GetAdapterByGpuPreference(0, DxgiGpuPreference.Unspecified)!;
            return adapter.Description.Description;
        }

        /// <summary>
        /// The adapter one of whose outputs is the monitor nearest the window; null when no
        /// adapter lists that monitor.
        /// </summary>
        private static string? TryGetAdapterDescriptionOfWindow(IDxgiFactory7 factory, nint hwnd)
        {
            GdiMonitor monitor = GdiMonitor.FromWindow(hwnd, GdiMonitorFromWindowOption.DefaultToNearest);

            if (monitor == GdiMonitor.Null)
            {
                return null;
            }

            foreach (IDxgiAdapter1 adapter in factory.EnumerateAdapters())
            {
                using (adapter)
                {
                    foreach (IDxgiOutput output in adapter.EnumerateOutputs())
                    {
                        using (output)
                        {
                            if (output.Description.Monitor == (nint)monitor)
                            {
                                return ((IDxgiAdapter)adapter).Description.Description;
                            }
                        }
                    }
                }
            }

            return null;
        }
    }
}
