/*
 * Exposes an 8-bit-per-channel pixel source as a 16-bit-per-channel source of equal size. Requests
 * enter OnCopyPixels, which takes slices from a CopyPixelsBufferingSource built around the given
 * source and widens each byte channel to a ushort. Create is the only way to build an instance.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class X8ToX16PrecisionConverter<TPixelX8, TPixelX16>
    : BitmapSourceBase<TPixelX16>, IBitmapSourceTransform<TPixelX8>
    where TPixelX8 : unmanaged, INaturalPixelInfo
    where TPixelX16 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelX8> source;

    static X8ToX16PrecisionConverter()
    {
        // Viewing the source as bytes and the destination as ushorts gives equal channel counts
        // only when the wide pixel is twice the size of the narrow one, for example 4 and 8 bytes.
        if (sizeof(TPixelX16) != sizeof(TPixelX8) * 2)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX16).FullName} must be twice that of {typeof(TPixelX8).FullName}");
        }
    }

    public static IBitmapSource<TPixelX16> Create(IBitmapSource<TPixelX8> source)
    {
        IBitmapSource<TPixelX16> converter =
            new X8ToX16PrecisionConverter<TPixelX8, TPixelX16>(source);

        return converter;
    }

    private X8ToX16PrecisionConverter(IBitmapSource<TPixelX8> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelX8>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns the Source of the buffering wrapper rather than the wrapper itself.
    /// </summary>
    public IBitmapSource<TPixelX8> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelX16> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelX8, TPixelX16> slice
            in source.EnumerateSlices<TPixelX16>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            Operators.NormalizedByteToNormalizedUInt16.Invoke(slice.Destination.Cast<ushort>(), slice.Source.Cast<byte>());
        }
    }
}
