/*
 * Exposes a 16-bit-per-channel pixel source as an 8-bit-per-channel source of equal size. A
 * CopyPixelsBufferingSource wraps the given source and hands out slices, which OnCopyPixels
 * narrows one channel at a time. Instances can only be built through Create, because the
 * constructor is private.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class X16ToX8PrecisionConverter<TPixelX16, TPixelX8>
    : BitmapSourceBase<TPixelX8>, IBitmapSourceTransform<TPixelX16>
    where TPixelX16 : unmanaged, INaturalPixelInfo
    where TPixelX8 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelX16> source;

    static X16ToX8PrecisionConverter()
    {
        // Both sides are later viewed as scalar runs, ushort for the source and byte for the
        // destination. The channel counts are equal only with exactly this 2:1 size ratio.
        if (sizeof(TPixelX16) != sizeof(TPixelX8) * 2)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX16).FullName} must be twice that of {typeof(TPixelX8).FullName}");
        }
    }

    public static IBitmapSource<TPixelX8> Create(IBitmapSource<TPixelX16> source)
    {
        IBitmapSource<TPixelX8> converter =
            new X16ToX8PrecisionConverter<TPixelX16, TPixelX8>(source);

        return converter;
    }

    private X16ToX8PrecisionConverter(IBitmapSource<TPixelX16> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelX16>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelX16> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelX8> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelX16, TPixelX8> slice
            in source.EnumerateSlices<TPixelX8>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Example: 3 pixels of 8 bytes give 12 ushorts, and 3 pixels of 4 bytes give 12 bytes.
            Operators.NormalizedUInt16ToNormalizedByte.Invoke(slice.Destination.Cast<byte>(), slice.Source.Cast<ushort>());
        }
    }
}
