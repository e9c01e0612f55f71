/*
 * Wraps a native WIC bitmap encoder info pointer as an IBitmapEncoderInfo, reusing the codec-info
 * base class for lifetime handling and any members it shares.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICBitmapEncoderInfo
    : WICBitmapCodecInfo,
        IBitmapEncoderInfo
{
    /// <summary>
    /// Reads the pointer held by the base class and casts it to the encoder interface type on each
    /// access.
    /// </summary>
    private IWICBitmapEncoderInfo* m_pBitmapEncoderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICBitmapEncoderInfo*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// The encoder pointer is handed to the base as a codec-info pointer, which works because the
    /// WIC encoder info interface derives from the codec info interface.
    /// </summary>
    internal WICBitmapEncoderInfo(IWICBitmapEncoderInfo* pBitmapEncoderInfo)
        : base((IWICBitmapCodecInfo*)pBitmapEncoderInfo)
    {
    }
}
