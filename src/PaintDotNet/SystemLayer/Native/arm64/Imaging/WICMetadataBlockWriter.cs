/*
 * Wraps a native WIC metadata block writer pointer as an IMetadataBlockWriter, extending the block
 * reader wrapper so that the reader members also work on a writer.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICMetadataBlockWriter
    : WICMetadataBlockReader,
        IMetadataBlockWriter
{
    private IWICMetadataBlockWriter* m_pMetadataBlockWriter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataBlockWriter*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// Valid because the WIC block writer interface derives from the block reader interface.
    /// </summary>
    internal WICMetadataBlockWriter(IWICMetadataBlockWriter* pMetadataBlockWriter)
        : base((IWICMetadataBlockReader*)pMetadataBlockWriter)
    {
    }
}
