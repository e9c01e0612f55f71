/*
 * Collects color contexts given as Exif items and, on Commit, embeds the chosen ICC profile into a
 * BMP already written to the stream, editing the file in place. Commit first upgrades a smaller
 * info header to BITMAPV5HEADER, moving the palette and opening room for the profile. It then
 * resizes the profile slot just before the pixel data, rewrites both headers and writes the
 * profile bytes, with InsertZerosAt doing the byte shifting. AddExifPropertyItem has to run before
 * Commit; the other metadata kinds are ignored.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommunityToolkit.HighPerformance;
using PaintDotNet.IO;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

internal sealed class BmpRawMetadataEncoder : IMetadataEncoder
{
    private readonly Stream stream;
    /// <summary>
    /// Filled by AddExifPropertyItem and read only by Commit.
    /// </summary>
    private readonly List<IColorContext> colorContexts = [];

    public BmpRawMetadataEncoder(Stream stream)
    {
        this.stream = stream;
    }

    public void Dispose()
    {
    }

    public void AddExifPropertyItem(ExifPropertyItem propertyItem)
    {
        // Items that do not convert to a color context are dropped.
        var colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

        if (colorContext is not null)
        {
            this.colorContexts.Add(colorContext);
        }
    }

    public void AddIptcPropertyItem(IptcPropertyItem propertyItem)
    {
    }

    public void SetXmpPacket(XmpPacket xmpPacket)
    {
    }

    public void AddCustomPropertyItem(CustomPropertyItem propertyItem)
    {
    }

    public unsafe void Commit()
    {
        // Restored in finally, so every exit, including the early returns, leaves the position
        // where the caller had it.
        var startingPosition = stream.Position;

        try
        {
            // An Exif-typed context is kept only when it declares sRGB. The preferred one among
            // the remaining contexts is taken, and the result of AsOrToProfile is disposed when
            // Commit ends.
            using var colorContext =
                this.colorContexts
                    .Where(cc => cc.Type is not ColorContextType.Exif ||
                                 cc.ExifColorSpace is ExifColorSpace.Srgb)
                    .GetPreferredColorContext()
                    ?.AsOrToProfile();

            // No profile is written when there is nothing to embed or the context is judged sRGB;
            // the file stays as it was written.
            if (colorContext is null ||
                colorContext.IsDefinitelySrgb())
            {
                return;
            }

            var profile = colorContext.GetProfileBytes();

            if (stream.Length + profile.Length > uint.MaxValue)
            {
                // BMP files cannot be larger than 4 GiB - 1 bytes in size.
                return;
            }

            stream.Position = 0;
            BITMAPFILEHEADER fileHeader = default;
            if (!stream.TryReadValue(ref fileHeader))
            {
                return;
            }

            var fileHeaderOffset = stream.Position;

            BITMAPINFOHEADER infoHeader = default;
            if (!stream.TryReadValue(ref infoHeader))
            {
                return;
            }

            var biSize = infoHeader.biSize;
            var biBitCount = infoHeader.biBitCount;

            // Only 1, 4, 8, 24 and 32 bits per pixel are handled; any other value, such as 16 or
            // 0, returns with the file unchanged.
            switch (biBitCount)
            {
                case 1:
                case 4:
                case 8:
                case 24:
                case 32:
                    break;

                default:
                    return;
            }

            // Grow step for headers smaller than V5. Example: an 8-bit file with a 40-byte info
            // header and a 1024-byte palette has bfOffBits 14 + 40 + 1024 = 1078. With a 3000-byte
            // profile, dc is 124 - 40 + 3000 = 3084 bytes, inserted right after the old header at
            // offset 54.
            if (biSize < sizeof(BITMAPV5HEADER))
            {
                int dc = sizeof(BITMAPV5HEADER) - checked((int)biSize) + profile.Length;
                long newLength = stream.Length + dc;
                if (newLength > uint.MaxValue)
                {
                    return;
                }
                InsertZerosAt(stream, fileHeaderOffset + biSize, dc);

                // elementsCount covers everything between the old header's end and the pixel data,
                // 1024 bytes in the example. That block now sits dc bytes later, at 3138, and is
                // copied up to just after the V5 header, at 138. This leaves exactly
                // profile.Length bytes before the pixel data for the profile.
                int elementsCount = checked((int)(fileHeader.bfOffBits - fileHeaderOffset - biSize));
                if (elementsCount > 0)
                {
                    byte[] arrayFromPool = ArrayPool<byte>.Shared.Rent(elementsCount);
                    stream.Position = fileHeaderOffset + biSize + dc;
                    stream.ReadExactly(arrayFromPool, 0, elementsCount);
                    stream.Position = fileHeaderOffset + sizeof(BITMAPV5HEADER);
                    stream.Write(arrayFromPool, 0, elementsCount);
                    ArrayPool<byte>.Shared.Return(arrayFromPool);
                }

                BITMAPFILEHEADER grownFileHeader = fileHeader;
                // The new pixel offset is 1078 + (124 - 40) + 3000 = 4162 in the example, and the
                // profile slot starts 3000 bytes before it, at 1162.
                grownFileHeader.bfSize = checked((uint)newLength);
                grownFileHeader.bfOffBits = checked(
                    (uint)(fileHeader.bfOffBits + (sizeof(BITMAPV5HEADER) - biSize) + profile.Length));

                stream.Position = 0;
                stream.WriteValue(grownFileHeader);
                // Later steps read fileHeader, so it must hold the grown values.
                fileHeader = grownFileHeader;

                // Only the first sizeof(BITMAPINFOHEADER) bytes of the old header carry over; all
                // other V5 fields start at zero.
                BITMAPV5HEADER header = new();
                // Copy BITMAPINFOHEADER to the start of BITMAPV5HEADER
                ReadOnlySpan.Create(ref infoHeader, 1)
                    .AsBytes()
                    .CopyTo(Span.Create(ref header, 1).AsBytes());
                header.bV5Size = (uint)sizeof(BITMAPV5HEADER);
                // Force R, G, B masks to the default values.
                if (biBitCount == 24 || biBitCount == 32)
                {
                    // The alpha mask is cleared as well, so the fourth byte of a 32-bit pixel is
                    // not declared as alpha.
                    header.bV5RedMask = 0x00ff_0000;
                    header.bV5GreenMask = 0x0000_ff00;
                    header.bV5BlueMask = 0x0000_00ff;
                    header.bV5AlphaMask = 0;
                }
                // The color space and profile offset set here are provisional: the second phase
                // below sets bV5CSType to PROFILE_EMBEDDED and recomputes bV5ProfileData relative
                // to the header. Because bV5ProfileSize already equals profile.Length, diff comes
                // out as 0 there, and no further bytes are inserted.
                header.bV5CSType = LCS_sRGB;
                header.bV5Intent = LCS_GM_IMAGES; // LCS_GM_IMAGES
                header.bV5ProfileData = checked((uint)(grownFileHeader.bfOffBits - profile.Length));
                header.bV5ProfileSize = checked((uint)profile.Length);

                stream.Position = fileHeaderOffset;
                stream.WriteValue(header);
            }

            stream.Position = fileHeaderOffset;
            BITMAPV5HEADER v5Header = default;
            if (!stream.TryReadValue(ref v5Header))
            {
                return;
            }

            // After the grow step, or in a file that already had one, a full V5 header must be
            // present here; anything else is an internal error.
            if (v5Header.bV5Size < sizeof(BITMAPV5HEADER))
            {
                throw new InternalErrorException();
            }

            // diff is how far the profile slot must grow or shrink. For example, replacing an
            // existing 2000-byte profile with a 3000-byte one gives diff 1000, so the pixel data
            // moves 1000 bytes later and bfOffBits grows by the same amount. A header with a
            // profile size of 0 gets diff equal to the full profile length.
            var diff = checked((int)(profile.Length - v5Header.bV5ProfileSize));
            var newFileHeader = fileHeader;

            {
                newFileHeader.bfSize = checked(
                    (uint)stream.Length);
            }

            newFileHeader.bfOffBits = checked(
                (uint)(fileHeader.bfOffBits + diff));

            stream.Position = 0;
            stream.WriteValue(newFileHeader);

            // The slot is resized at the old pixel offset, directly in front of the pixel data; a
            // negative diff removes bytes there instead.
            InsertZerosAt(stream, fileHeader.bfOffBits, diff);

            {
                BITMAPV5HEADER newV5Header = v5Header;
                newV5Header.bV5CSType = PROFILE_EMBEDDED;
                // The profile ends right at the new pixel offset, and its offset is stored
                // relative to the info header, the way BmpRawMetadataDecoder reads it. In the grow
                // example this is 4162 - 3000 - 14 = 1148.
                newV5Header.bV5ProfileData = checked(
                    (uint)(newFileHeader.bfOffBits - profile.Length - fileHeaderOffset));
                newV5Header.bV5ProfileSize = checked(
                    (uint)profile.Length);

                stream.Position = fileHeaderOffset;
                stream.WriteValue(newV5Header);

                stream.Position = fileHeaderOffset + newV5Header.bV5ProfileData;
                stream.Write(profile.Span);
            }
        }
        finally
        {
            stream.Position = startingPosition;
        }
    }

    /// <summary>
    /// Moves everything from startPosition onward down by count and fills the gap with zeros. It
    /// copies from the end backwards in blocks of up to 64 KiB, so no byte is overwritten before it
    /// is read. A negative count removes the -count bytes before startPosition instead.
    /// </summary>
    private static void InsertZerosAt(Stream stream, long startPosition, long count)
    {
        if (count == 0)
        {
            return;
        }

        long originalPosition = stream.Position;

        try
        {
            stream.Position = startPosition;

            // The buffer is at most 64 KiB, or smaller when less data follows startPosition. The
            // rented array may be longer than requested, and its full length is what limits each
            // fragment below.
            byte[] arrayFromPool = ArrayPool<byte>.Shared.Rent(checked((int)Math.Min(stream.Length - startPosition, 65536)));
            Span<byte> readFragment = arrayFromPool.AsSpan();

            if (count < 0)
            {
                // Shrinking copies forwards so that no fragment is overwritten before it has been
                // moved, then truncates the stream.
                long nextReadStart = startPosition;

                // Example: count -1000 with startPosition 5000 moves the bytes from 5000 onward to
                // 4000 onward, one fragment at a time from the front, then cuts 1000 bytes off the
                // end.
                while (nextReadStart < stream.Length)
                {
                    int fragmentLength = checked(
                        (int)Math.Min(
                            stream.Length - nextReadStart,
                            arrayFromPool.Length));

                    stream.Position = nextReadStart;
                    stream.ReadExactly(readFragment[..fragmentLength]);

                    stream.Position = nextReadStart + count;
                    stream.Write(readFragment[..fragmentLength]);

                    nextReadStart += fragmentLength;
                }

                stream.SetLength(stream.Length + count);
                ArrayPool<byte>.Shared.Return(arrayFromPool);
                return;
            }

            long currentEnd = stream.Length;

            // Example: length 100000, start 54 and count 3084 with a 64 KiB buffer. First [34464,
            // 100000) is written at 37548, then [54, 34464) is written at 3138.
            while (currentEnd > startPosition)
            {
                int fragmentLength = checked(
                    (int)Math.Min(
                        currentEnd - startPosition,
                        arrayFromPool.Length));

                long nextReadStart = currentEnd - fragmentLength;
                stream.Position = nextReadStart;
                stream.ReadExactly(readFragment[..fragmentLength]);

                long nextWriteStart = nextReadStart + count;
                stream.Position = nextWriteStart;
                stream.Write(readFragment[..fragmentLength]);

                currentEnd -= fragmentLength;
            }

            // The cleared buffer then serves as the zero source for filling [startPosition,
            // startPosition + count) in buffer-sized chunks.
            readFragment.Clear();
            stream.Position = startPosition;

            while (stream.Position < startPosition + count)
            {
                int fragmentLength = checked(
                    (int)Math.Min(
                        startPosition + count - stream.Position,
                        arrayFromPool.Length));

                stream.Write(readFragment[..fragmentLength]);
            }

            ArrayPool<byte>.Shared.Return(arrayFromPool);
        }
        finally
        {
            stream.Position = originalPosition;
        }
    }
}
