/*
 * Wraps a native metadata writer by passing it to the reader base as a reader pointer; the typed
 * property casts it back.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Writer view sharing the reader's disposal of cached handler info.
/// </summary>
internal unsafe class WICMetadataWriter
    : WICMetadataReader,
        IMetadataWriter
{
    private IWICMetadataWriter* m_pMetadataWriter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataWriter*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// The cast is valid because the WIC metadata writer interface extends the reader interface.
    /// </summary>
    internal WICMetadataWriter(IWICMetadataWriter* pMetadataWriter)
        : base((IWICMetadataReader*)pMetadataWriter)
    {
    }
}
