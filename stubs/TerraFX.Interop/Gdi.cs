// Stand-in for the TerraFX.Interop.Windows package, written by hand: CreateDIBSection (wingdi.h)
// with its real parameters. gen/parse.py reads its declaration wrongly (it emits five parameters,
// the fourth and fifth mistaken), so the full form is declared here.
#pragma warning disable CS1591

using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

public static unsafe partial class Windows
{
    /// <summary>CreateDIBSection, from gdi32 (wingdi.h).</summary>
    [DllImport("gdi32", ExactSpelling = true)]
    public static extern HBITMAP CreateDIBSection(HDC hdc, BITMAPINFO* pbmi, uint usage, void** ppvBits, HANDLE hSection, uint offset);
}
