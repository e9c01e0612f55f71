/*
 * Wraps a native metadata query reader, storing its pointer once in the base as IUnknown and
 * reading it back as the reader interface when needed.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Wraps a query reader; the cached location string is fetched once.
/// </summary>
internal unsafe class WICMetadataQueryReader
    : WICObject,
        IMetadataQueryReader
{
    private string? m_location;

    private IWICMetadataQueryReader* m_pMetadataQueryReader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataQueryReader*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// The cast to IUnknown keeps the same address, because every COM interface begins with the
    /// IUnknown methods.
    /// </summary>
    internal WICMetadataQueryReader(IWICMetadataQueryReader* pMetadataQueryReader)
        : base((IUnknown*)pMetadataQueryReader)
    {
    }
}
