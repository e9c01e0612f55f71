/*
 * Finds the DXGI output that shows a given monitor, starting from either a window handle or a
 * monitor handle, by walking every adapter and its outputs.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static partial class DxgiFactoryExtensions
    {
        public static IDxgiOutput6? GetOutputForHwnd(
            this IDxgiFactory7 factory,
            nint hwnd,
            GdiMonitorFromWindowOption option = GdiMonitorFromWindowOption.Nearest)
        {
            // The option picks the monitor when the window touches none or spans several; Nearest
            // is the default.
            nint hMonitor = (nint)Windows.MonitorFromWindow((HWND)hwnd, (uint)option);
            return factory.GetOutputForHMonitor(hMonitor);
        }

        public static IDxgiOutput6? GetOutputForHMonitor(this IDxgiFactory7 factory, nint hMonitor)
        {
            if (hMonitor == nint.Zero)
            {
                return null;
            }

            foreach (IDxgiAdapter adapter in factory.EnumerateAdapters())
            {
                foreach (IDxgiOutput output in adapter.EnumerateOutputs())
                {
                    // On a match, the adapter is released and the output's reference is handed to
                    // the caller as IDxgiOutput6. Every other output and adapter is disposed as
                    // the loops move on.
                    if (output.Description.Monitor == hMonitor)
                    {
                        adapter.Dispose();
                        return output.CastOrTransferRef<IDxgiOutput6>();
                    }
                    else
                    {
                        output.Dispose();
                    }
                }

                adapter.Dispose();
            }

            return null;
        }
    }
}
