using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes;

internal static partial class WicHelpers
{
    /// <summary>
    /// Saves the input at the given bit depth (inputResolution in dots per inch): the input is
    /// converted to the bit depth's pixel format (unless it is in it already) and then encoded. The indexed depths map the pixels
    /// onto paletteForIndexed (which they require), with error diffusion at
    /// ditherLevelForIndexed (0 for none); for Indexed8Alpha1 the pixels below half opacity take
    /// the palette's transparent entry.
    /// </summary>
    public static void Save(
        IBitmapSource input,
        Vector2Double inputResolution,
        IEnumerable<ExifPropertyItem> exifPropertyItems,
        IEnumerable<IptcPropertyItem> iptcPropertyItems,
        XmpPacket? xmpPacket,
        IEnumerable<CustomPropertyItem>? customPropertyItems,
        Stream output,
        in ContainerFormat containerFormat,
        in VendorID? vendorID,
        IMetadataTranscoder? metadataTranscoder,
        IEnumerable<KeyValuePair<PropertyBagKey, object?>>? encoderOptions,
        SavableBitDepths bitDepth,
        PaletteTable? paletteForIndexed,
        int ditherLevelForIndexed,
        ProgressEventHandler? progressCallback,
        object? progressCallbackSender)
    {
        PixelFormat targetFormat = bitDepth.GetPixelFormat();
        bool isIndexed = bitDepth is not (SavableBitDepths.Bgra32 or SavableBitDepths.Bgr24);

        IPalette? palette = null;
        IBitmapSource? convertedSource = null;
        try
        {
            IBitmapSource encodeSource = input;
            if (input.PixelFormat != targetFormat)
            {
                if (isIndexed)
                {
                    ArgumentNullException.ThrowIfNull(paletteForIndexed);
                    palette = paletteForIndexed.CreatePalette();
                    convertedSource = input.CreateFormatConverter(
                        in targetFormat,
                        ditherLevelForIndexed > 0 ? BitmapDitherType.ErrorDiffusion : BitmapDitherType.None,
                        ditherLevelForIndexed,
                        palette,
                        bitDepth.SupportsAlpha() ? 50.0 : 0.0,
                        BitmapPaletteType.Custom);
                }
                else
                {
                    convertedSource = input.CreateFormatConverter(in targetFormat);
                }

                encodeSource = convertedSource;
            }

            Save(
                encodeSource,
                inputResolution,
                exifPropertyItems,
                iptcPropertyItems,
                xmpPacket,
                customPropertyItems,
                output,
                in containerFormat,
                in vendorID,
                metadataTranscoder,
                encoderOptions,
                progressCallback,
                progressCallbackSender);
        }
        finally
        {
            convertedSource?.Dispose();
            palette?.Dispose();
        }
    }
}
