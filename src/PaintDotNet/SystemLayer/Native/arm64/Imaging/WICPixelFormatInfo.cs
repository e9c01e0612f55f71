/*
 * Wraps a native WIC pixel format info pointer as an IPixelFormatInfo, building on the
 * component-info wrapper. It has fields for a color context and for channel masks, and is the base
 * class of the second-version pixel format info wrapper.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICPixelFormatInfo
    : WICComponentInfo,
        IPixelFormatInfo
{
    private IColorContext? m_colorContext;
    private byte[][]? m_channelMasks;
    private IReadOnlyList<IReadOnlyList<byte>>? m_channelMasksRO;

    private IWICPixelFormatInfo* m_pPixelFormatInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICPixelFormatInfo*)GetNativeObjectNoAddRef();
    }

    internal WICPixelFormatInfo(IWICPixelFormatInfo* pPixelFormatInfo)
        : base((IWICComponentInfo*)pPixelFormatInfo)
    {
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                // Only drops the reference to the color context; it is not disposed here.
                m_colorContext = null;
            }
            finally
            {
                // In finally so the base component-info cleanup always runs.
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
