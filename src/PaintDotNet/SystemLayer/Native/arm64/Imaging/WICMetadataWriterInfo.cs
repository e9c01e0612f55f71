/*
 * Wraps native metadata writer info, passing its pointer through the handler-info constructor so
 * this class and that base read the same stored address.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Writer-specific handler info sharing the base's container format cache.
/// </summary>
internal unsafe class WICMetadataWriterInfo
    : WICMetadataHandlerInfo,
        IMetadataWriterInfo
{
    private IWICMetadataWriterInfo* m_pMetadataWriterInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataWriterInfo*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// The cast is direct because the WIC writer info interface derives from the handler info
    /// interface.
    /// </summary>
    internal WICMetadataWriterInfo(IWICMetadataWriterInfo* pMetadataWriterInfo)
        : base((IWICMetadataHandlerInfo*)pMetadataWriterInfo)
    {
    }
}
