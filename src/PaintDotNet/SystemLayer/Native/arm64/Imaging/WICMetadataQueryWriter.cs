/*
 * Adds write access to a query reader by passing the writer pointer to the reader's constructor,
 * so both typed properties read one stored address.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Query writer sharing the reader's native pointer and cached location.
/// </summary>
internal unsafe class WICMetadataQueryWriter
    : WICMetadataQueryReader,
        IMetadataQueryWriter
{
    private IWICMetadataQueryWriter* m_pMetadataQueryWriter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataQueryWriter*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// No QueryInterface is needed here because the WIC writer interface derives from the reader
    /// interface.
    /// </summary>
    internal WICMetadataQueryWriter(IWICMetadataQueryWriter* pMetadataQueryWriter)
        : base((IWICMetadataQueryReader*)pMetadataQueryWriter)
    {
    }
}
