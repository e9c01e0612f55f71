/*
 * Exposes a float-per-channel pixel source as a 16-bit-per-channel source of equal size. Pixels
 * flow from the wrapped source into a CopyPixelsBufferingSource, which yields matching source and
 * destination slices. OnCopyPixels converts each slice as a flat run of channels. The static size
 * checks run once per pair of type arguments, before any instance exists.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class X32FloatToX16PrecisionConverter<TPixelX32Float, TPixelX16>
    : BitmapSourceBase<TPixelX16>, IBitmapSourceTransform<TPixelX32Float>
    where TPixelX32Float : unmanaged, INaturalPixelInfo
    where TPixelX16 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelX32Float> source;

    static X32FloatToX16PrecisionConverter()
    {
        // Rules out destination pixels that would not split into whole ushort channels, so that
        // the ushort view of the destination in OnCopyPixels covers each pixel exactly.
        if (sizeof(TPixelX16) % 2 != 0)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX16).FullName} must be a multiple of 2");
        }
        else if (sizeof(TPixelX32Float) != sizeof(TPixelX16) * 2)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX32Float).FullName} must be twice that of {typeof(TPixelX16).FullName}");
        }
    }

    public static IBitmapSource<TPixelX16> Create(IBitmapSource<TPixelX32Float> source)
    {
        IBitmapSource<TPixelX16> converter =
            new X32FloatToX16PrecisionConverter<TPixelX32Float, TPixelX16>(source);

        return converter;
    }

    private X32FloatToX16PrecisionConverter(IBitmapSource<TPixelX32Float> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelX32Float>(source);
        // Tells the runtime not to run any finalizer for this instance, so cleanup happens through
        // Dispose.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelX32Float> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelX16> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelX32Float, TPixelX16> slice
            in source.EnumerateSlices<TPixelX16>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Example: 2 pixels of 16 bytes are 8 floats, and 2 pixels of 8 bytes are 8 ushorts.
            Operators.FloatToNormalizedUInt16.Invoke(slice.Destination.Cast<ushort>(), slice.Source.Cast<float>());
        }
    }
}
