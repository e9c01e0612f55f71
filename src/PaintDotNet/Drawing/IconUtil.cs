using System.Drawing;
using SafeIconHandle = PaintDotNet.Gdi.SafeIconHandle;
using PaintDotNet.Interop;

namespace PaintDotNet.Drawing;

internal static class IconUtil
{
    /// <summary>
    /// Makes an <see cref="Icon"/> that owns its own copy of the icon behind
    /// <paramref name="hIcon"/>, so the handle can be released (and the icon destroyed) as soon as
    /// this returns.
    /// </summary>
    public static Icon FromHandleSafe(SafeIconHandle hIcon)
    {
        using var pHandle = hIcon.UseHandleT();

        // Icon.FromHandle does not take ownership of the handle; the copy made from it does own
        // its handle.
        using Icon temp = Icon.FromHandle((nint)pHandle.Value);
        return new Icon(temp, temp.Size);
    }
}
