/*
 * Writes a whole bitmap to a stream as a single-frame PNG. If the encoder cannot take the source's
 * pixel format directly, the source is first converted along with its color context and passed
 * through this method again. Otherwise a frame gets the filter option, size, resolution, any
 * palette and a non-sRGB color context. Then the pixels are written, and the frame is committed
 * before the encoder.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.IO.Compression;

namespace PaintDotNet.Imaging.Png
{
    internal static partial class LibPngHelpers
    {
        public static void WritePngToStream(
            Stream stream,
            IBitmapSource source,
            IColorContext? colorContext,
            PngFilterOption filter = PngFilterOption.NoFilter,
            ZLibCompressionStrategy compressionStrategy = ZLibCompressionStrategy.Default,
            int compressionLevel = 3)
        {
            PixelFormat pixelFormat = source.PixelFormat;
            if (!LibPngBitmapEncoder.IsNativePixelFormat(in pixelFormat))
            {
                using var convertedSource = LibPngHelpers.ConvertToPngCompatibleFormat(source, colorContext);
                WritePngToStream(
                    stream,
                    convertedSource,
                    convertedSource.ColorContext,
                    filter,
                    compressionStrategy,
                    compressionLevel);
            }
            else
            {
                SizeInt32 size = source.Size;

                using var encoder = new LibPngBitmapEncoder(stream, compressionStrategy, compressionLevel);
                using (var frame = encoder.CreateNewFrame(out IPropertyBag2? frameOptions))
                {
                    // The filter is stored in the frame options from CreateNewFrame so that
                    // Initialize reads it from there.
                    frameOptions!.Set(PngEncoderOptions.FilterOption, filter);
                    frame.Initialize(frameOptions!);

                    frame.SetSize(size);
                    frame.SetResolution(source.Resolution);

                    // The palette is disposed right after SetPalette, which copies its colors into
                    // its own arrays.
                    using (IPalette? palette = source.GetPalette())
                    {
                        if (palette is not null)
                        {
                            frame.SetPalette(palette);
                        }
                    }

                    // A context known to be sRGB is left out, so no ICC profile is embedded for
                    // it.
                    if (colorContext is not null && !colorContext.IsDefinitelySrgb())
                    {
                        frame.SetColorContexts(new ReadOnlySpan<IColorContext>(in colorContext));
                    }

                    frame.WriteSource(source);
                    frame.Commit();
                }

                encoder.Commit();
            }
        }
    }
}
