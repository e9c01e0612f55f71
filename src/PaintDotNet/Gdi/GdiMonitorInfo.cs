/*
 * Takes a snapshot of a monitor's MONITORINFOEXW and exposes its full rectangle, its work-area
 * rectangle and whether it is the primary monitor. FromMonitor returns null for the Null monitor
 * or when GetMonitorInfoW fails, rather than throwing. The unmanaged callback has the shape
 * EnumDisplayMonitors expects: lParam carries a GCHandle to a List<HMONITOR>, and each monitor
 * handle it receives is added to that list.
 */
using PaintDotNet.Collections;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class GdiMonitorInfo
{
    private readonly MONITORINFOEXW data;
    private readonly GdiMonitor hMonitor;

    private string device = null!;

    public static GdiMonitorInfo? FromMonitor(GdiMonitor monitor)
    {
        if (monitor == GdiMonitor.Null)
        {
            return null;
        }

        MONITORINFOEXW info = default;
        // Setting cbSize to the size of the extended struct makes GetMonitorInfoW also fill the
        // device name, not only the base fields.
        info.Base.cbSize = (uint)sizeof(MONITORINFOEXW);

        if (Windows.GetMonitorInfoW(monitor, (MONITORINFO*)&info) == FALSE)
        {
            return null;
        }

        return new GdiMonitorInfo(monitor, in info);
    }

    public GdiMonitorInfo(GdiMonitor hMonitor, in MONITORINFOEXW data)
    {
        this.hMonitor = hMonitor;
        this.data = data;
    }

    public GdiMonitor Monitor => this.hMonitor;

    public RectInt32 DisplayArea => (RectInt32)CastOperators.__cast(in this.data.Base.rcMonitor);

    public RectInt32 WorkingArea => (RectInt32)CastOperators.__cast(in this.data.Base.rcWork);

    public bool IsPrimary => (this.data.Base.dwFlags & Windows.MONITORINFOF_PRIMARY) == Windows.MONITORINFOF_PRIMARY;

    [UnmanagedCallersOnly]
    internal static BOOL EnumDisplayMonitorsCallback(HMONITOR hMonitor, HDC hdc, RECT* lprc, LPARAM lParam)
    {
        try
        {
            GCHandleT<List<HMONITOR>> hMonitorsGCH = GCHandleT<List<HMONITOR>>.FromIntPtr(lParam);
            hMonitorsGCH.Target.Add(hMonitor);
            return TRUE;
        }
#pragma warning disable CA1031 // Do not catch general exception types
        catch (Exception ex) when (!ex.IsCriticalException())
#pragma warning restore CA1031 // Do not catch general exception types
        {
            // Returning FALSE stops the enumeration, because the exception must not cross back
            // into native code.
            return FALSE;
        }
    }
}
