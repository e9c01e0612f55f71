/*
 * Wraps a native metadata reader info pointer, storing it through the handler info base and
 * reading it back with a cast.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Reader-specific handler info; the native pointer is reinterpreted from the base.
/// </summary>
internal unsafe class WICMetadataReaderInfo
    : WICMetadataHandlerInfo,
        IMetadataReaderInfo
{
    private IWICMetadataReaderInfo* m_pMetadataReaderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataReaderInfo*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// The upcast is valid because the WIC reader info interface derives from the handler info
    /// interface.
    /// </summary>
    internal WICMetadataReaderInfo(IWICMetadataReaderInfo* pMetadataReaderInfo)
        : base((IWICMetadataHandlerInfo*)pMetadataReaderInfo)
    {
    }
}
