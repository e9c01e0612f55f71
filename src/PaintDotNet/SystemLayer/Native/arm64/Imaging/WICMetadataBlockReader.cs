/*
 * Wraps a native WIC metadata block reader pointer as an IMetadataBlockReader, and is the base
 * class of the block writer wrapper.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICMetadataBlockReader
    : WICObject,
        IMetadataBlockReader
{
    private IWICMetadataBlockReader* m_pMetadataBlockReader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataBlockReader*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// Holds the pointer through the base class, which handles the reference lifetime.
    /// </summary>
    internal WICMetadataBlockReader(IWICMetadataBlockReader* pMetadataBlockReader)
        : base((IUnknown*)pMetadataBlockReader)
    {
    }
}
