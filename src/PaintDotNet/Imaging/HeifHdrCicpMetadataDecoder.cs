/*
 * Reads HDR content light level and mastering display values from HEIF metadata, holding its own
 * reference to the decoder until disposal. Every read goes through TryUInt32-style lookups that
 * cast the property ID to uint and type-check the boxed result. Missing values and wrong types
 * become null, never exceptions.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

internal sealed partial class HeifHdrCicpMetadataDecoder
    : Disposable,
      IHdrCicpMetadataDecoder
{
    private IBitmapDecoder? source;

    public HeifHdrCicpMetadataDecoder(IBitmapDecoder source)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        source.Free(disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns null only when both maximum and average are missing or zero. Otherwise it returns a
    /// level where one side may still be null.
    /// </summary>
    private static ContentLightLevel? TryReadContentLightLevel(IMetadataReader reader)
    {
        var maxLum = TryReadNits(reader, HeifHdrProperties.ContentLightLevelMaximum);
        var avgLum = TryReadNits(reader, HeifHdrProperties.ContentLightLevelAverage);

        if (maxLum is null && avgLum is null)
        {
            return null;
        }

        return new ContentLightLevel(maxLum, avgLum);
    }

    /// <summary>
    /// The primaries gate the whole block: without them the result is null, even if both luminances
    /// are present.
    /// </summary>
    private static MasteringDisplayColorVolume? TryReadMasteringDisplay(IMetadataReader reader)
    {
        var primaries = TryReadPrimaries(reader);
        if (primaries is null)
        {
            return null;
        }

        // A missing luminance reads as 0 rather than leaving out the whole mastering block.
        float maxLuminance = TryReadUInt32(reader, HeifHdrProperties.MasterDisplayMaxLuminance) ?? 0;
        float minLuminance = TryReadUInt32(reader, HeifHdrProperties.MasterDisplayMinLuminance) ?? 0;

        // Convert from 0.0001 nits to nits
        minLuminance /= 10000f;

        return new MasteringDisplayColorVolume(primaries.Value, maxLuminance, minLuminance);
    }

    private static RgbPrimariesXY? TryReadPrimaries(IMetadataReader reader)
    {
        // Eight floats become four points from consecutive pairs: (0,1), (2,3), (4,5) and (6,7).
        // Elements past the eighth are ignored, and fewer than eight give null.
        if (reader.TryGetValue(null, (uint)HeifHdrProperties.MasterDisplayPrimaries, out object? boxed)
            && boxed is float[] values
            && values.Length >= 8)
        {
            return new RgbPrimariesXY(
                new Point2Double(values[0], values[1]),
                new Point2Double(values[2], values[3]),
                new Point2Double(values[4], values[5]),
                new Point2Double(values[6], values[7])
            );
        }

        return null;
    }

    private static float? TryReadNits(IMetadataReader reader, HeifHdrProperties id)
    {
        // Missing or zero values both give null, so a level with both values at 0 comes back as
        // null.
        return (TryReadUInt32(reader, id)) switch
        {
            null => null,

            0 => null, // 0 is invalid for CLLI.

            uint value => value,
        };
    }

    private static uint? TryReadUInt32(IMetadataReader reader, HeifHdrProperties id)
    {
        // A value boxed as any other type, such as ushort, is not converted and reads as missing.
        if (reader.TryGetValue(null, (uint)id, out object? boxed) && boxed is uint value)
        {
            return value;
        }
        return null;
    }
}
