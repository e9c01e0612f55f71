using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet;

internal static partial class FormUtil
{
    /// <summary>
    /// The bounds the window has when it is neither minimized nor maximized (its placement's
    /// normal position, in workspace coordinates); empty when the placement cannot be read.
    /// </summary>
    private static unsafe RectInt32 GetWindowNormalBoundsFromHandle(nint hwnd)
    {
        WINDOWPLACEMENT wp = new()
        {
            length = (uint)Unsafe.SizeOf<WINDOWPLACEMENT>(),
        };

        if (!GetWindowPlacement((HWND)hwnd, &wp))
        {
            return RectInt32.Empty;
        }

        RECT rc = wp.rcNormalPosition;
        return RectInt32.FromEdges(rc.left, rc.top, rc.right, rc.bottom);
    }
}
