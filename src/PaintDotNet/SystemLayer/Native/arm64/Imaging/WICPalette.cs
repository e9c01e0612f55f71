/*
 * Wraps a native WIC palette pointer as an IPalette, leaving reference lifetime to the base class.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICPalette
    : WICObject,
        IPalette
{
    private IWICPalette* m_pPalette
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICPalette*)GetNativeObjectNoAddRef();
    }

    internal WICPalette(IWICPalette* pPalette)
        : base((IUnknown*)pPalette)
    {
    }
}
