/*
 * Static helpers that query and act on windows through Win32 calls on raw handles. They cover
 * point-to-window lookup, parent lookup, flashing, reading the window state and normal bounds, and
 * testing whether a form lies under a screen point. Methods that read Form.Handle call
 * GC.KeepAlive afterwards, so the form stays reachable during the native call.
 */
using PaintDotNet.Rendering;
using System.Drawing.Drawing2D;
using PaintDotNet.Interop;
using static TerraFX.Interop.Windows.Windows;
using TerraFX.Interop.Windows;
using System.Windows.Forms;

namespace PaintDotNet;

internal static partial class FormUtil
{
    public static nint WindowFromScreenPoint(int x, int y)
    {
        POINT pt = new(x, y);
        return (nint)WindowFromPoint(pt);
    }

    public static nint GetParentWindow(nint hwnd)
    {
        // GA_PARENT returns the parent window, not the owner.
        return (nint)GetAncestor((HWND)hwnd, GA_PARENT);
    }

    public static void FlashForm(Form form)
    {
        var hwnd = (HWND)form.Handle;

        // Flash it twice so the user has a chance to see it.
        FlashWindow(hwnd, FALSE);
        FlashWindow(hwnd, FALSE);

        GC.KeepAlive(form);
    }

    public static FormWindowState GetWindowState(Form form)
    {
        FormWindowState fws = GetWindowStateFromHandle((HWND)form.Handle);
        GC.KeepAlive(form);
        return fws;
    }

    private static unsafe FormWindowState GetWindowStateFromHandle(HWND hwnd)
    {
        // The length field must hold the structure size before GetWindowPlacement is called; if
        // the call fails, the state falls back to Normal.
        WINDOWPLACEMENT wp = new()
        {
            length = (uint)Unsafe.SizeOf<WINDOWPLACEMENT>(),
        };

        if (!GetWindowPlacement(hwnd, &wp))
        {
            return FormWindowState.Normal;
        }

        // Hidden and unrecognized show commands also map to Normal, so only the maximize and
        // minimize commands yield anything else.
        switch (wp.showCmd)
        {
            case SW_NORMAL:
            case SW_SHOWNOACTIVATE:
            case SW_SHOW:
            case SW_SHOWNA:
            case SW_RESTORE:
                return FormWindowState.Normal;

            case SW_MAXIMIZE:
                return FormWindowState.Maximized;

            case SW_SHOWMINIMIZED:
            case SW_MINIMIZE:
            case SW_SHOWMINNOACTIVE:
                return FormWindowState.Minimized;

            case SW_HIDE:
            default:
                return FormWindowState.Normal;
        }
    }

    public static RectInt32 GetWindowNormalBounds(Form form)
    {
        RectInt32 nb = GetWindowNormalBoundsFromHandle((nint)(HWND)form.Handle);
        GC.KeepAlive(form);
        return nb;
    }

    public static bool IsFormUnderPoint(Form form, Point2Int32 point)
    {
        Validate.IsNotNull(form);

        HWND hwnd = (HWND)form.Handle;

        if (hwnd == HWND.NULL)
        {
            return false;
        }

        // Starts at the window under the point and walks up the managed parent chain until it
        // reaches the form's handle. Returns false when no managed control is there or the chain
        // ends first.
        HWND hwndTest = WindowFromPoint((POINT)(CastOperators.__cast(point)));
        Control? ctrl = Control.FromChildHandle((nint)hwndTest);

        while (ctrl is not null)
        {
            HWND ctrlHwnd;

            // A control whose Handle throws InvalidOperationException is skipped, and the walk
            // continues with its parent.
            try
            {
                ctrlHwnd = (HWND)ctrl.Handle;
            }
            catch (InvalidOperationException)
            {
                ctrl = ctrl.Parent;
                continue;
            }

            if (ctrlHwnd == hwnd)
            {
                return true;
            }

            ctrl = ctrl.Parent;
        }

        return false;
    }
}
