/*
 * Reads and writes TGA files with the program's own code, bypassing the imaging codecs. Loader
 * parses the 18-byte header, skips the ID field and decodes any color map. It reads the packed
 * pixels, expanding run-length packets if there are any, then converts each pixel to BGRA while
 * mapping the file's origin to top-left. The result becomes one bitmap layer. Saver converts the
 * document to native BGRA and writes one RLE packet stream per row, top row first. It ends with
 * the version 2 footer signature.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Buffers.Binary;
using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Truevision TGA, read and written by the program itself (the imaging component of Windows has no
/// codec for it). It reads the color-mapped, true-color and grayscale images, plain or
/// run-length encoded, at 8, 15, 16, 24 and 32 bits per pixel, in any of the four origins; it
/// writes 32-bit true color with alpha, run-length encoded, top row first, with the version 2
/// footer.
/// </summary>
internal sealed class TgaFileType
    : FileType,
      ITgaFileType
{
    /// <summary>
    /// TGA has no registered codec to ask, so its extension lists are fixed.
    /// </summary>
    private static readonly FileTypeOptions options = (FileTypeOptions.Create() with
    {
        LoadExtensions = [".tga"],
        SaveExtensions = [".tga"],
    }).ToFrozen();

    /// <summary>
    /// The TGA header is always 18 bytes: ID length, color map type, image type, a 5-byte color map
    /// spec, a 10-byte image spec.
    /// </summary>
    private const int headerSize = 18;
    /// <summary>
    /// The last 18 bytes of a version 2 file; the saver writes it after two zero offsets.
    /// </summary>
    private static ReadOnlySpan<byte> FooterSignature => "TRUEVISION-XFILE.\0"u8;

    /// <summary>
    /// The values are the image-type byte of the header. The run-length types are the plain ones
    /// plus 8.
    /// </summary>
    private enum ImageType : byte
    {
        ColorMapped = 1,
        TrueColor = 2,
        Grayscale = 3,
        RleColorMapped = 9,
        RleTrueColor = 10,
        RleGrayscale = 11
    }

    public TgaFileType(IFileTypeHost host)
        : base(host, "TGA", options)
    {
    }

    /// <summary>
    /// Marks this as a file type that ships with the program.
    /// </summary>
    internal override bool IsBuiltIn => true;

    protected override IFileTypeLoader OnCreateLoader()
    {
        return new Loader(this);
    }

    protected override IFileTypeSaver OnCreateSaver()
    {
        return new Saver(this);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    private sealed class Loader
        : FileTypeLoader
    {
        public Loader(TgaFileType fileType)
            : base(fileType)
        {
        }

        /// <summary>
        /// A header that describes no image this reader knows is reported as damaged data
        /// (InvalidDataException); a file that ends early throws EndOfStreamException.
        /// </summary>
        protected override unsafe IFileTypeDocument OnLoad(IFileTypeLoadContext context)
        {
            Stream input = context.Input;
            Span<byte> header = stackalloc byte[headerSize];
            // A stream shorter than the header throws EndOfStreamException here, before anything
            // else is read.
            input.ReadExactly(header);

            int idLength = header[0];
            int colorMapType = header[1];
            ImageType imageType = (ImageType)header[2];
            // Header bytes 8 to 11, the image origin, are never read; the orientation comes from
            // the descriptor bits alone.
            int colorMapFirst = BinaryPrimitives.ReadUInt16LittleEndian(header[3..]);
            int colorMapLength = BinaryPrimitives.ReadUInt16LittleEndian(header[5..]);
            int colorMapEntryBits = header[7];
            int width = BinaryPrimitives.ReadUInt16LittleEndian(header[12..]);
            int height = BinaryPrimitives.ReadUInt16LittleEndian(header[14..]);
            int pixelBits = header[16];
            int descriptor = header[17];
            // Descriptor bit 4 means pixels run right to left, and bit 5 means the first stored
            // row is the top row. The low 4 bits, the alpha depth, are ignored.
            bool isRightToLeft = (descriptor & 0x10) != 0;
            bool isTopToBottom = (descriptor & 0x20) != 0;

            bool isColorMapped = imageType is ImageType.ColorMapped or ImageType.RleColorMapped;
            bool isGrayscale = imageType is ImageType.Grayscale or ImageType.RleGrayscale;
            bool isRle = imageType is ImageType.RleColorMapped or ImageType.RleTrueColor or ImageType.RleGrayscale;

            // Enum.IsDefined rejects type 0 (no image) and any unknown type. Color-mapped images
            // need a map and 8- or 16-bit indices, grayscale needs 8 or 16 bits, and true color
            // needs 15 to 32 bits. A map-type value of 1 is allowed on other image types as well.
            bool isValid = Enum.IsDefined(imageType)
                && colorMapType is 0 or 1
                && width > 0
                && height > 0
                && (isColorMapped
                    ? colorMapType == 1 && pixelBits is 8 or 16 && colorMapEntryBits is 15 or 16 or 24 or 32
                    : isGrayscale ? pixelBits is 8 or 16 : pixelBits is 15 or 16 or 24 or 32);

            if (!isValid)
            {
                throw new InvalidDataException($"The file is not a TGA image this program reads (type {(int)imageType}, {pixelBits} bits per pixel, {width} x {height})");
            }

            // The image ID field is read into a scratch buffer and discarded, so the stream is
            // positioned at the color map.
            input.ReadExactly(new byte[idLength]);

            // Stays empty without a map. A true-color image that carries a map still reads it, so
            // the pixel data starts at the right offset.
            ColorBgra32[] colorMap = [];
            if (colorMapType == 1)
            {
                // Entry size in bytes, rounding up: 15 and 16 bits both take 2 bytes, 24 takes 3,
                // 32 takes 4.
                int entryBytes = (colorMapEntryBits + 7) / 8;
                byte[] colorMapBytes = new byte[colorMapLength * entryBytes];
                input.ReadExactly(colorMapBytes);
                colorMap = new ColorBgra32[colorMapLength];
                for (int i = 0; i < colorMapLength; ++i)
                {
                    colorMap[i] = DecodeTrueColor(colorMapBytes.AsSpan(i * entryBytes, entryBytes), colorMapEntryBits);
                }
            }

            int pixelBytes = (pixelBits + 7) / 8;
            // The checked product throws OverflowException instead of allocating a wrapped-around
            // size. Each factor is at most 65535, and the pixel count below is smaller than this
            // product, so it cannot overflow either.
            byte[] packed = new byte[checked(width * height * pixelBytes)];
            if (isRle)
            {
                // Run-length data is expanded into the same layout as plain data, so the decoding
                // loop below handles both.
                ReadRle(input, packed, pixelBytes);
            }
            else
            {
                input.ReadExactly(packed);
            }

            ColorBgra32[] pixels = new ColorBgra32[width * height];
            bool anyAlpha = false;
            for (int row = 0; row < height; ++row)
            {
                // Stored rows are in file order. For bottom-up files, stored row 0 goes to y =
                // height - 1; with height 3, rows 0, 1, 2 land at y 2, 1, 0.
                int y = isTopToBottom ? row : height - 1 - row;
                for (int column = 0; column < width; ++column)
                {
                    int x = isRightToLeft ? width - 1 - column : column;
                    // Reads follow file order and writes go to the flipped position, so every
                    // source byte is read exactly once.
                    ReadOnlySpan<byte> src = packed.AsSpan((row * width + column) * pixelBytes, pixelBytes);
                    ColorBgra32 color;

                    if (isColorMapped)
                    {
                        // Indices are relative to the map's first entry. The unsigned comparison
                        // also catches negative results: with first 16 and index byte 10, index is
                        // -6, which becomes a huge uint and throws.
                        int index = (pixelBytes == 1 ? src[0] : BinaryPrimitives.ReadUInt16LittleEndian(src)) - colorMapFirst;
                        if ((uint)index >= (uint)colorMap.Length)
                        {
                            throw new InvalidDataException($"The TGA image refers to color {index + colorMapFirst}, which its color map of {colorMap.Length} entries starting at {colorMapFirst} lacks");
                        }

                        color = colorMap[index];
                    }
                    else if (isGrayscale)
                    {
                        // 16-bit grayscale is the gray value and then its alpha.
                        color = ColorBgra32.FromBgra(src[0], src[0], src[0], pixelBytes == 2 ? src[1] : (byte)255);
                    }
                    else
                    {
                        // 15-bit pixels decode as opaque, so their unused top bit is ignored.
                        color = DecodeTrueColor(src, pixelBits);
                    }

                    // Notes whether any pixel has nonzero alpha, which decides the pass below.
                    anyAlpha |= color.A != 0;
                    pixels[y * width + x] = color;
                }
            }

            // Writers that keep no alpha often leave the fourth byte zero: such an image is
            // opaque, not invisible.
            if (!anyAlpha)
            {
                // Only runs when every alpha is 0; a single nonzero alpha leaves all values as
                // read.
                for (int i = 0; i < pixels.Length; ++i)
                {
                    pixels[i] = ColorBgra32.FromBgra(pixels[i].B, pixels[i].G, pixels[i].R, 255);
                }
            }

            // The document is created only after the whole file has been decoded, so a decoding
            // failure leaves nothing to dispose.
            IFileTypeDocument<ColorBgra32> document = context.Factory
                .CreateDocument(new SizeInt32(width, height), PixelFormats.Bgra32)
                .CastOrTransferRef<IFileTypeDocument<ColorBgra32>>();

            try
            {
                // The array is pinned only inside this block, so the pointer given to
                // CreateBitmapLayer is valid only while the layer is created and added.
                fixed (ColorBgra32* pPixels = pixels)
                {
                    using IFileTypeBitmapLayer<ColorBgra32> layer = document.CreateBitmapLayer(
                        new RegionPtr<ColorBgra32>(pPixels, width, height, width * sizeof(ColorBgra32)));
                    document.Layers.Add(layer);
                }

                // On success the caller owns the document; on any failure the catch disposes it
                // before rethrowing.
                return document;
            }
            catch
            {
                document.Dispose();
                throw;
            }
        }

        /// <summary>
        /// 15 and 16 bits are little-endian A1R5G5B5 (the top bit, alpha, is used only at 16);
        /// 24 bits are B, G, R; 32 bits are B, G, R, A.
        /// </summary>
        private static ColorBgra32 DecodeTrueColor(ReadOnlySpan<byte> src, int bits)
        {
            switch (bits)
            {
                case 15:
                case 16:
                    // For 15 and 16 bits the channels are packed as bits 0-4 blue, 5-9 green and
                    // 10-14 red. At 16 bits a clear bit 15 yields alpha 0, which the all-zero
                    // check in OnLoad may later turn opaque.
                    int value = BinaryPrimitives.ReadUInt16LittleEndian(src);
                    byte b = Expand5(value & 0x1F);
                    byte g = Expand5((value >> 5) & 0x1F);
                    byte r = Expand5((value >> 10) & 0x1F);
                    byte a = bits == 16 && (value & 0x8000) == 0 ? (byte)0 : (byte)255;
                    return ColorBgra32.FromBgra(b, g, r, a);

                case 24:
                    // Also used for 24-bit color map entries, which always decode as opaque.
                    return ColorBgra32.FromBgra(src[0], src[1], src[2], 255);

                default:
                    // Reached for 32 bits, the only other depth validation lets through.
                    return ColorBgra32.FromBgra(src[0], src[1], src[2], src[3]);
            }
        }

        /// <summary>
        /// Copies the top 3 bits into the low bits so the range fills 0 to 255: 31 gives 248 | 7 =
        /// 255, 16 gives 128 | 4 = 132, 0 stays 0.
        /// </summary>
        private static byte Expand5(int value) => (byte)((value << 3) | (value >> 2));

        /// <summary>
        /// Each packet starts with a byte: its top bit set, the next pixel repeats (low 7 bits + 1)
        /// times; clear, that many pixels follow as they are. Packets may cross rows.
        /// </summary>
        private static void ReadRle(Stream input, byte[] packed, int pixelBytes)
        {
            // Holds the single pixel of a run packet, so repeats are copied from it rather than
            // read again.
            Span<byte> pixel = stackalloc byte[pixelBytes];
            int offset = 0;
            while (offset < packed.Length)
            {
                int packetHeader = input.ReadByte();
                if (packetHeader < 0)
                {
                    throw new EndOfStreamException();
                }

                // For example, header 0x83 repeats the next pixel 4 times, and 0x02 copies 3
                // pixels as they are.
                int count = (packetHeader & 0x7F) + 1;
                int byteCount = count * pixelBytes;
                // A packet that would overflow the buffer is rejected before any of its bytes are
                // read.
                if (byteCount > packed.Length - offset)
                {
                    throw new InvalidDataException("A run-length packet of the TGA image runs past its last pixel");
                }

                if ((packetHeader & 0x80) != 0)
                {
                    input.ReadExactly(pixel);
                    for (int i = 0; i < count; ++i)
                    {
                        pixel.CopyTo(packed.AsSpan(offset + i * pixelBytes));
                    }
                }
                else
                {
                    // A raw packet's pixels are read straight into place.
                    input.ReadExactly(packed, offset, byteCount);
                }

                // The loop ends exactly at the buffer's end; any bytes left in the stream, such as
                // a footer, are never read.
                offset += byteCount;
            }
        }
    }

    private sealed class Saver
        : FileTypeSaver
    {
        public Saver(TgaFileType fileType)
            : base(fileType)
        {
        }

        /// <summary>
        /// The saver flattens a document of several layers before this is called, so the image is
        /// its one layer.
        /// </summary>
        protected override unsafe void OnSave(IFileTypeSaveContext context)
        {
            using INativeFileTypeDocument<ColorBgra32> document = context.Document.ConvertToNative<ColorBgra32>(reuseAllocations: true);
            SizeInt32 size = document.Size;
            // The header stores width and height as 16-bit values, so larger sizes cannot be
            // written.
            if (size.Width > ushort.MaxValue || size.Height > ushort.MaxValue)
            {
                throw new NotSupportedException($"TGA images are at most {ushort.MaxValue} pixels wide and high");
            }

            Stream output = context.Output;
            const int pixelBytes = 4;

            Span<byte> header = stackalloc byte[headerSize];
            // Zeroing leaves the ID length, color map type, color map spec and origin all zero: no
            // ID field, no map, origin 0,0.
            header.Clear();
            header[2] = (byte)ImageType.RleTrueColor;
            BinaryPrimitives.WriteUInt16LittleEndian(header[12..], (ushort)size.Width);
            BinaryPrimitives.WriteUInt16LittleEndian(header[14..], (ushort)size.Height);
            // Always 32 bits per pixel, B, G, R, A, whatever the document's alpha.
            header[16] = pixelBytes * 8;
            // Top row first, 8 bits of alpha.
            header[17] = 0x20 | 8;
            output.Write(header);

            IReadOnlyList<IReadOnlyFileTypeLayer<ColorBgra32>> layers = document.Layers;
            // Assumes a single bitmap layer at index 0, as the method's summary describes.
            IBitmap<ColorBgra32> bitmap = ((IReadOnlyFileTypeBitmapLayer<ColorBgra32>)layers[0]).GetBitmapInternal();
            using IBitmapLock<ColorBgra32> bitmapLock = bitmap.Lock(new RectInt32(Point2Int32.Zero, size), BitmapLockOptions.Read);
            RegionPtr<ColorBgra32> pixels = bitmapLock.AsRegionPtr();

            byte[] row = new byte[size.Width * pixelBytes];
            // Rows are encoded and written one at a time, so the RLE buffer holds only one row.
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                {
                    ColorBgra32 color = pixels[x, y];
                    Span<byte> dst = row.AsSpan(x * pixelBytes, pixelBytes);
                    dst[0] = color.B;
                    dst[1] = color.G;
                    dst[2] = color.R;
                    dst[3] = color.A;
                }

                WriteRleRow(output, row, pixelBytes);

                // Reports progress per row as a percentage; with height 4, the first row reports
                // 25.
                context.ProgressCallback?.Invoke(this, new ProgressEventArgs(100.0 * (y + 1) / size.Height));
            }

            // Version 2 footer, without extension or developer areas.
            Span<byte> footer = stackalloc byte[8];
            // The footer starts with two 32-bit offsets, to the extension area and the developer
            // directory; zero means neither exists.
            footer.Clear();
            output.Write(footer);
            output.Write(FooterSignature);
        }

        /// <summary>
        /// Runs of at least two equal pixels become run packets, everything between them raw
        /// packets; a packet holds at most 128 pixels and stays within the row.
        /// </summary>
        private static void WriteRleRow(Stream output, byte[] row, int pixelBytes)
        {
            int width = row.Length / pixelBytes;
            int x = 0;
            while (x < width)
            {
                int run = 1;
                // Counts pixels equal to the one at x, up to 128 pixels and the row's end. For the
                // row A A A B C D D it finds 3 at x = 0, written as 0x82 and one A.
                while (x + run < width && run < 128 && PixelEquals(row, x, x + run, pixelBytes))
                {
                    ++run;
                }

                if (run > 1)
                {
                    // The count byte stores the count minus one with the top bit set, so 128 is
                    // 0xFF; then one pixel follows.
                    output.WriteByte((byte)(0x80 | (run - 1)));
                    output.Write(row, x * pixelBytes, pixelBytes);
                    x += run;
                    continue;
                }

                int raw = 1;
                // A raw packet grows until the next two pixels are equal, so that pair can start a
                // run. In A A A B C D D, at x = 3 it stops before D D, writing 0x01 with B and C,
                // then 0x81 with D.
                while (x + raw < width && raw < 128 && !(x + raw + 1 < width && PixelEquals(row, x + raw, x + raw + 1, pixelBytes)))
                {
                    ++raw;
                }

                // Raw count byte is count minus one with the top bit clear, followed by all its
                // pixels.
                output.WriteByte((byte)(raw - 1));
                output.Write(row, x * pixelBytes, raw * pixelBytes);
                x += raw;
            }
        }

        private static bool PixelEquals(byte[] row, int x1, int x2, int pixelBytes)
        {
            // Compares the two pixels byte by byte, so all four channels, alpha included, must
            // match.
            return row.AsSpan(x1 * pixelBytes, pixelBytes).SequenceEqual(row.AsSpan(x2 * pixelBytes, pixelBytes));
        }
    }
}
