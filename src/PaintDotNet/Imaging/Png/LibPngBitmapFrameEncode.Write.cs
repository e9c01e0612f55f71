using PaintDotNet.Diagnostics;
using PaintDotNet.Native.LibPng;
using PaintDotNet.Rendering;
using System;
using System.IO;

namespace PaintDotNet.Imaging.Png
{
    internal sealed partial class LibPngBitmapFrameEncode
    {
        /// <summary>
        /// How a pixel format is written: the format the rows are encoded from (the requested one
        /// when PNG stores it as it is in memory, else the nearest such format), and the IHDR bit
        /// depth and colour type. Swap16 marks 16-bit samples, which lie little-endian in memory
        /// while PNG stores them big-endian.
        /// </summary>
        internal readonly record struct PngFormatInfo(
            PixelFormat EncodingFormat,
            int BitDepth,
            LibPngColorType ColorType,
            bool Swap16);

        /// <summary>
        /// The formats PNG stores byte for byte (grey and palette of 1 to 8 bits, 16-bit grey,
        /// RGB and RGBA of 8 or 16 bits per sample, in R, G, B order).
        /// </summary>
        internal static bool IsNativePixelFormat(in PixelFormat format)
        {
            return GetFormatInfo(format).EncodingFormat == format;
        }

        internal static PngFormatInfo GetFormatInfo(PixelFormat requestedPixelFormat)
        {
            if (requestedPixelFormat == PixelFormats.Indexed1) return new(PixelFormats.Indexed1, 1, LibPngColorType.Palette, false);
            if (requestedPixelFormat == PixelFormats.Indexed2) return new(PixelFormats.Indexed2, 2, LibPngColorType.Palette, false);
            if (requestedPixelFormat == PixelFormats.Indexed4) return new(PixelFormats.Indexed4, 4, LibPngColorType.Palette, false);
            if (requestedPixelFormat == PixelFormats.Indexed8) return new(PixelFormats.Indexed8, 8, LibPngColorType.Palette, false);
            if (requestedPixelFormat == PixelFormats.BlackWhite) return new(PixelFormats.BlackWhite, 1, LibPngColorType.Gray, false);
            if (requestedPixelFormat == PixelFormats.Gray2) return new(PixelFormats.Gray2, 2, LibPngColorType.Gray, false);
            if (requestedPixelFormat == PixelFormats.Gray4) return new(PixelFormats.Gray4, 4, LibPngColorType.Gray, false);
            if (requestedPixelFormat == PixelFormats.Gray8) return new(PixelFormats.Gray8, 8, LibPngColorType.Gray, false);
            if (requestedPixelFormat == PixelFormats.Gray16) return new(PixelFormats.Gray16, 16, LibPngColorType.Gray, true);
            if (requestedPixelFormat == PixelFormats.Rgb24) return new(PixelFormats.Rgb24, 8, LibPngColorType.Rgb, false);
            if (requestedPixelFormat == PixelFormats.Rgb48) return new(PixelFormats.Rgb48, 16, LibPngColorType.Rgb, true);
            if (requestedPixelFormat == PixelFormats.Rgba32) return new(PixelFormats.Rgba32, 8, LibPngColorType.RgbAlpha, false);
            if (requestedPixelFormat == PixelFormats.Rgba64) return new(PixelFormats.Rgba64, 16, LibPngColorType.RgbAlpha, true);

            // Any other format is written as RGB or RGBA (by whether it has alpha), with 16-bit
            // samples when it has more than 8 bits per channel.
            var info = requestedPixelFormat.GetInfoNoAddRef();
            bool hasAlpha = info.SupportsTransparency;
            bool isDeep = info.ChannelCount > 0 && info.BitsPerPixel / info.ChannelCount > 8;
            return (hasAlpha, isDeep) switch
            {
                (true, true) => new(PixelFormats.Rgba64, 16, LibPngColorType.RgbAlpha, true),
                (true, false) => new(PixelFormats.Rgba32, 8, LibPngColorType.RgbAlpha, false),
                (false, true) => new(PixelFormats.Rgb48, 16, LibPngColorType.Rgb, true),
                (false, false) => new(PixelFormats.Rgb24, 8, LibPngColorType.Rgb, false),
            };
        }

        /// <summary>
        /// Writes the source's rows (of sourceRect, else all of it) as the next rows of the image;
        /// the header chunks go out before the first rows. Without SetSize the size is the
        /// rectangle's, without SetPixelFormat the format is the one the source's converts to; the
        /// source is converted to the encoding format when it is in another.
        /// </summary>
        public void WriteSource(IBitmapSource bitmapSource, in RectInt32? sourceRect = default)
        {
            Validate.IsNotNull(bitmapSource, nameof(bitmapSource));

            if (this.state == State.Uninitialized)
            {
                throw new NotInitializedException("Must call Initialize first");
            }
            else if (this.state == State.Committed)
            {
                throw new WrongStateException("Commit() has already been called.");
            }

            SizeInt32 sourceSize = bitmapSource.Size;
            RectInt32 rect = sourceRect ?? new RectInt32(0, 0, sourceSize);
            this.size ??= rect.Size;

            if (rect.Width != this.size.Value.Width)
            {
                throw new ArgumentException($"{nameof(sourceRect)}.Width={rect.Width}, but the image is {this.size.Value.Width} pixels wide", nameof(sourceRect));
            }

            if (this.encodingFormat is null)
            {
                SetPixelFormat(bitmapSource.PixelFormat, out _);
            }

            PixelFormat encodingFormat = this.encodingFormat!.Value;

            using IBitmapSource clipped = rect == new RectInt32(0, 0, sourceSize)
                ? bitmapSource.CreateRef()
                : bitmapSource.CreateClipper(rect);
            using IBitmapSource converted = clipped.PixelFormat == encodingFormat
                ? clipped.CreateRef()
                : clipped.CreateFormatConverter(in encodingFormat);

            BeginWriting(converted);
            this.rowWriter!.WriteSource(converted);
        }

        /// <summary>
        /// Before the first rows: sets up libpng's write session on the stream and writes the
        /// signature and header chunks (IHDR, PLTE and tRNS of an indexed image, iCCP when a
        /// profile was set, pHYs when a resolution was set), then creates the row writer.
        /// </summary>
        private void BeginWriting(IBitmapSource source)
        {
            if (this.state == State.Writing)
            {
                return;
            }

            PngFormatInfo formatInfo = GetFormatInfo(this.encodingFormat!.Value);
            SizeInt32 imageSize = this.size!.Value;
            this.imageWidth = imageSize.Width;

            Stream stream = this.stream ?? throw new ObjectDisposedException(nameof(LibPngBitmapFrameEncode));
            this.writeContext = LibPngMethods.CreateWriteContext();
            LibPngMethods.SetWriteFn(this.writeContext, data => stream.Write((ReadOnlySpan<byte>)data));

            LibPngMethods.SetIHDR(
                this.writeContext,
                imageSize.Width,
                imageSize.Height,
                formatInfo.BitDepth,
                formatInfo.ColorType);

            if (formatInfo.ColorType == LibPngColorType.Palette)
            {
                if (this.palettePLTE is null)
                {
                    using IPalette? sourcePalette = source.GetPalette();
                    if (sourcePalette is null)
                    {
                        throw new NotInitializedException("An indexed image needs a palette: call SetPalette first");
                    }

                    SetPalette(sourcePalette);
                }

                LibPngMethods.SetPLTE(this.writeContext, this.palettePLTE);
                if (this.paletteTRNS is not null)
                {
                    LibPngMethods.SetTRNS(this.writeContext, this.paletteTRNS);
                }
            }

            if (this.colorContext is not null)
            {
                ReadOnlyMemory<byte> profileBytes = this.colorContext.GetProfileBytes();
                if (!profileBytes.IsEmpty)
                {
                    LibPngMethods.SetICCP(this.writeContext, "ICC Profile\0"u8, LibPngCompressionType.Base, profileBytes.Span);
                }
            }

            if (this.dpi is Vector2Double dpi)
            {
                // pHYs counts pixels per metre; one inch is 0.0254 m.
                uint resX = (uint)Math.Round(dpi.X / 0.0254);
                uint resY = (uint)Math.Round(dpi.Y / 0.0254);
                LibPngMethods.SetPHYs(this.writeContext, resX, resY, LibPngResolutionType.Meter);
            }

            LibPngMethods.SetCompressionLevel(this.writeContext, this.compressionLevel);
            LibPngMethods.SetCompressionStrategy(this.writeContext, this.compressionStrategy);

            if (this.libpngFilter is LibPngFilter filter)
            {
                LibPngMethods.SetFilter(this.writeContext, LibPngFilterType.Base, filter);
            }

            if (formatInfo.Swap16)
            {
                // Only libpng's own row writing reads this; the parallel writer swaps itself.
                LibPngMethods.SetSwap(this.writeContext);
            }

            LibPngMethods.WriteInfo(this.writeContext);

            this.rowWriter = PngRowWriter.Create(
                this.writeContext,
                stream,
                this.imageWidth,
                formatInfo.BitDepth,
                formatInfo.ColorType,
                formatInfo.Swap16,
                this.libpngFilter,
                this.compressionStrategy,
                this.compressionLevel);

            this.state = State.Writing;
        }
    }
}
