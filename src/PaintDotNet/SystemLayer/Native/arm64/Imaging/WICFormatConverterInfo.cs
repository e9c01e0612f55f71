/*
 * Wraps a native format converter info pointer: the constructor widens it to the component info
 * interface for the base to hold, and the typed property casts that held pointer back when needed.
 */
using PaintDotNet.Imaging;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Windows.Win32;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Converter info; the supported pixel format list is cached in a read-only collection.
/// </summary>
internal unsafe class WICFormatConverterInfo
    : WICComponentInfo,
        IFormatConverterInfo
{
    private ReadOnlyCollection<PixelFormat>? m_pixelFormats;

    private IWICFormatConverterInfo* m_pFormatConverterInfo
    {
        // Inlined so each read is just a cast of the base's pointer.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICFormatConverterInfo*)GetNativeObjectNoAddRef();
    }

    internal WICFormatConverterInfo(IWICFormatConverterInfo* pFormatConverterInfo)
        : base((IWICComponentInfo*)pFormatConverterInfo)
    {
    }
}
