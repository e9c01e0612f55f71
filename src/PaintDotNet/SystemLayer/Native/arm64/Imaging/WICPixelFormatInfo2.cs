/*
 * Wraps the second-version WIC pixel format info pointer, adding IPixelFormatInfo2 on top of the
 * pixel format info wrapper.
 */
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICPixelFormatInfo2
    : WICPixelFormatInfo,
        IPixelFormatInfo2
{
    private IWICPixelFormatInfo2* m_pPixelFormatInfo2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICPixelFormatInfo2*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// Valid because the second-version interface derives from the first pixel format info
    /// interface.
    /// </summary>
    internal WICPixelFormatInfo2(IWICPixelFormatInfo2* pPixelFormatInfo2)
        : base((IWICPixelFormatInfo*)pPixelFormatInfo2)
    {
    }
}
