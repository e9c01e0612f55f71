// Stand-in for the TerraFX.Interop.Windows package, written by hand: the gdi32 declaration that
// the generator (gen/gen.py) writes wrongly: its CreateDIBSection has five parameters of the
// wrong kinds (the SAL-annotated parameter list of wingdi.h is not read right). This is the
// declaration as wingdi.h gives it, which the program's callers use.
#pragma warning disable CS1591

using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

public static unsafe partial class Windows
{
    /// <summary>CreateDIBSection, from gdi32 (wingdi.h).</summary>
    [DllImport("gdi32", ExactSpelling = true)]
    public static extern HBITMAP CreateDIBSection(HDC hdc, BITMAPINFO* pbmi, uint usage, void** ppvBits, HANDLE hSection, uint offset);
}
