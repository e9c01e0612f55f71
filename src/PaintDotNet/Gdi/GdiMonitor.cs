/*
 * Wraps an HMONITOR handle in a value type that compares by handle and converts implicitly to and
 * from HMONITOR, and to nint. The FromWindow overloads ask Windows which monitor holds a window,
 * the nearest one by default. The IWin32Window form returns Null for a zero handle instead of
 * calling the API.
 */
using PaintDotNet.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal readonly struct GdiMonitor
    : IEquatable<GdiMonitor>
{
    private readonly HMONITOR hMonitor;

    /// <summary>
    /// The default value holds a null HMONITOR, which is also what a monitor lookup returns when it
    /// finds nothing.
    /// </summary>
    public static GdiMonitor Null => default;

    public static GdiMonitor FromWindow(HWND hwnd, GdiMonitorFromWindowOption option = GdiMonitorFromWindowOption.DefaultToNearest)
    {
        return Windows.MonitorFromWindow(hwnd, (uint)option);
    }

    public static GdiMonitor FromWindow(nint hwnd, GdiMonitorFromWindowOption option = GdiMonitorFromWindowOption.DefaultToNearest)
    {
        return FromWindow((HWND)hwnd, option);
    }

    public static GdiMonitor FromWindow(IWin32Window window, GdiMonitorFromWindowOption option = GdiMonitorFromWindowOption.DefaultToNearest)
    {
        Validate.IsNotNull(window, nameof(window));

        HWND hwnd = (HWND)window.Handle;
        if (hwnd == HWND.NULL)
        {
            return Null;
        }

        return FromWindow(hwnd, option);
    }

    public HMONITOR Value => this.hMonitor;

    public GdiMonitor(nint hMonitor)
    {
        this.hMonitor = (HMONITOR)hMonitor;
    }

    public GdiMonitor(HMONITOR hMonitor)
    {
        this.hMonitor = hMonitor;
    }

    public static implicit operator GdiMonitor(HMONITOR hMonitor)
    {
        return new GdiMonitor(hMonitor);
    }

    public static implicit operator HMONITOR(GdiMonitor monitor)
    {
        return monitor.hMonitor;
    }

    public static implicit operator nint(GdiMonitor monitor)
    {
        return (nint)monitor.Value;
    }

    public static explicit operator GdiMonitor(nint hMonitor)
    {
        return new GdiMonitor(hMonitor);
    }

    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals<GdiMonitor, object>(this, obj);
    }

    public bool Equals(GdiMonitor other)
    {
        // Equality rests only on the handle value, so two wrappers of the same HMONITOR are equal.
        return this.hMonitor == other.hMonitor;
    }

    public static bool operator ==(GdiMonitor a, GdiMonitor b)
    {
        return a.hMonitor == b.hMonitor;
    }

    public static bool operator !=(GdiMonitor a, GdiMonitor b)
    {
        return !(a == b);
    }
}
