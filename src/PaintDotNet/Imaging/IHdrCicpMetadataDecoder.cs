using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Reads the coding-independent code points (colour primaries, transfer, matrix, range) that an
/// HDR image file records; false when it records none.
/// </summary>
internal interface IHdrCicpMetadataDecoder
    : IDisposable
{
    bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata);
}
