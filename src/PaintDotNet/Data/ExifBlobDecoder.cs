/*
 * Decodes a TIFF-structured EXIF blob from a stream into a flat list of property items. Decode
 * reads the two-byte byte-order marker, then the marker 42 and the first IFD offset.
 * GatherDirectoryEntries then walks the root IFD and queues the Exif, GPS and interoperability
 * sub-IFDs it points to. For each gathered entry, Decode takes the value from the entry's
 * four-byte offset field (GetValueBytesFromOffset) or by seeking to that offset, and byte-swaps
 * multi-byte big-endian data out of line. Entries that are empty, too large or past the stream end
 * are skipped, and an unrecognized marker yields an empty list.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal static class ExifBlobDecoder
{
    public static IReadOnlyList<ExifPropertyItem> Decode(Stream stream)
    {
        Validate.IsNotNull(stream);

        List<ExifPropertyItem> results = [];

        // The detection reads the first two bytes, so the reader starts right after the byte-order
        // marker.
        if (TryDetectTiffByteOrder(stream) is Endianness byteOrder)
        {
            using var reader = new EndianBinaryReader(stream, byteOrder, leaveOpen: true);

            ushort tiffMarker = reader.ReadUInt16();

            // 42 is the TIFF magic number that follows the byte-order marker; any other value
            // leaves the result empty.
            if (tiffMarker == 42)
            {
                uint offset = reader.ReadUInt32();

                reader.Position = offset;

                IReadOnlyList<(ExifSection Section, TiffIfdEntry Entry)> ifdEntries = GatherDirectoryEntries(reader, offset);

                // Computed once: it decides both how inline bytes are unpacked from the offset
                // field and whether out-of-line data is swapped.
                bool readerIsBE = reader.Endianness == Endianness.Big;

                foreach ((ExifSection section, TiffIfdEntry entry) in ifdEntries)
                {
                    // Read the value, either directly from the offset field
                    // or by seeking elsewhere in the stream.
                    byte[] valueBytes;

                    // Values whose total size fits in four bytes are stored in the entry's offset
                    // field itself rather than at an offset elsewhere in the stream.
                    if (entry.Type.ValueFitsInOffsetField(entry.Count))
                    {
                        valueBytes = GetValueBytesFromOffset(entry, readerIsBE);
                    }
                    else
                    {
                        // Example: 3 Short values of 2 bytes each give 6 bytes; a product too
                        // large for its type throws OverflowException instead of wrapping.
                        long byteSize = checked(entry.Count * entry.Type.GetSizeInBytes());

                        // A zero size has nothing to read, and a size over int.MaxValue could not
                        // pass through the int cast that ReadBytes needs.
                        if (byteSize is 0 or > int.MaxValue)
                        {
                            // do not decode this entry
                            continue;
                        }

                        uint entryOffset = entry.Offset;

                        // Keeps the read inside the stream: with offset 100, 40 bytes and length
                        // 120, the end 140 exceeds 120, so the entry is dropped.
                        if (checked(entryOffset + byteSize) > reader.Length)
                        {
                            // do not decode this entry
                            continue;
                        }

                        // Moving the shared position here does not disturb directory parsing,
                        // because GatherDirectoryEntries has already read every entry into the
                        // list.
                        reader.Position = entryOffset;
                        valueBytes = reader.ReadBytes((int)byteSize);

                        // Little-endian data is kept as stored; for big-endian data each
                        // multi-byte element is reversed in place according to its element size.
                        if (readerIsBE)
                        {
                            switch (entry.Type)
                            {
                                case ExifValueType.Ascii:
                                case ExifValueType.Byte:
                                case ExifValueType.Undefined:
                                    // No swapping required.
                                    break;

                                case ExifValueType.Short:
                                case ExifValueType.SShort:
                                    SwapShortArrayToLittleEndian(valueBytes);
                                    break;

                                case ExifValueType.Float:
                                case ExifValueType.Long:
                                case ExifValueType.SLong:
                                    SwapLongArrayToLittleEndian(valueBytes);
                                    break;

                                case ExifValueType.Double:
                                    // ulong (length) == double (length)
                                    SwapDoubleArrayToLittleEndian(valueBytes);
                                    break;

                                // Each rational is two 32-bit integers, a numerator then a
                                // denominator, so reversing each 4-byte half keeps their order and
                                // fixes each value.
                                case ExifValueType.Rational:
                                case ExifValueType.SRational:
                                    SwapRationalArrayToLittleEndian(valueBytes);
                                    break;
                            }
                        }
                    }

                    // The section records which IFD the entry came from, so the same tag number in
                    // different IFDs gives distinct paths.
                    ExifPropertyPath path = new(section, entry.Tag);
                    ExifValue value = new(entry.Type, valueBytes);

                    results.Add(new ExifPropertyItem(path, value));
                }
            }
        }

        return results;
    }

    /// <summary>
    /// Breadth-first walk driven by a queue that starts with the root IFD. Each sub-IFD pointer is
    /// followed at most once, even if it repeats, so at most four IFDs are visited and a pointer
    /// cycle cannot loop. The link to a following IFD after the entries is not read, and pointer
    /// entries are not returned as values.
    /// </summary>
    private static IReadOnlyList<(ExifSection Section, TiffIfdEntry Entry)> GatherDirectoryEntries(EndianBinaryReader reader, uint firstIfdOffset)
    {
        List<(ExifSection, TiffIfdEntry)> result = [];

        bool exifIfdDone = false;
        bool gpsIfdDone = false;
        bool interopIfdDone = false;

        Deque<(ExifSection section, uint offset)> ifds = new();
        ifds.Enqueue((ExifSection.Root, firstIfdOffset));

        while (ifds.Count > 0)
        {
            (ExifSection section, uint offset) = ifds.Dequeue();

            // An IFD offset at or beyond the end of the stream cannot hold an entry count, so that
            // IFD is skipped.
            if (offset >= reader.Length)
            {
                // skip this IFD
                continue;
            }

            reader.Position = offset;
            // An IFD begins with a two-byte entry count, followed by fixed-size entries that the
            // TiffIfdEntry constructor reads one after another.
            ushort ifdEntryCount = reader.ReadUInt16();

            if (ifdEntryCount == 0)
            {
                // skip this IFD
                continue;
            }

            result.EnsureCapacity(checked(result.Count + ifdEntryCount));

            for (int i = 0; i < ifdEntryCount; ++i)
            {
                TiffIfdEntry entry = new(reader);
                ExifPropertyPath path = new(section, entry.Tag);

                // Exif and GPS pointers are recognized only in the root IFD, and the
                // interoperability pointer only in the Photo IFD.
                if (section == ExifSection.Root)
                {
                    if (path == ExifPropertyKeys.Image.ExifTag.Path)
                    {
                        if (!exifIfdDone)
                        {
                            exifIfdDone = true;
                            ifds.Enqueue((ExifSection.Photo, entry.Offset));
                        }

                        // The continue applies even when the IFD was already queued, so a
                        // duplicate pointer is dropped and never emitted as a value.
                        continue;
                    }

                    if (path == ExifPropertyKeys.Image.GPSTag.Path)
                    {
                        if (!gpsIfdDone)
                        {
                            gpsIfdDone = true;
                            ifds.Enqueue((ExifSection.GpsInfo, entry.Offset));
                        }

                        continue;
                    }
                }
                else if (section == ExifSection.Photo &&
                    path == ExifPropertyKeys.Photo.InteroperabilityTag.Path)
                {
                    if (!interopIfdDone)
                    {
                        interopIfdDone = true;
                        ifds.Enqueue((ExifSection.Interop, entry.Offset));
                    }

                    continue;
                }

                result.Add((section, entry));
            }
        }

        return result;
    }

    /// <summary>
    /// The reader has already turned the four raw bytes into a uint, so for big-endian files the
    /// first stored byte is in the high bits and extraction goes from bit 24 downward, while
    /// little-endian goes from bit 0 upward. Example: stored bytes 0x01 0x02 in a big-endian file
    /// give 0x0102xxxx, so bytes[0] is 0x01 and bytes[1] is 0x02.
    /// </summary>
    private static byte[] GetValueBytesFromOffset(in TiffIfdEntry entry, bool bigEndian)
    {
        ExifValueType type = entry.Type;

        uint count = entry.Count;
        uint valueField = entry.Offset;

        // A zero count has no value bytes, so an empty array is returned.
        if (count == 0)
        {
            return [];
        }

        byte[] bytes;

        if (type is ExifValueType.Byte or
            ExifValueType.Ascii or
            ExifValueType.SByte or
            ExifValueType.Undefined)
        {
            bytes = new byte[count];

            if (bigEndian)
            {
                switch (count)
                {
                    case 1:
                        bytes[0] = unchecked((byte)((valueField >> 24) & 0xff));
                        break;

                    case 2:
                        bytes[0] = unchecked((byte)((valueField >> 24) & 0xff));
                        bytes[1] = unchecked((byte)((valueField >> 16) & 0xff));
                        break;

                    case 3:
                        bytes[0] = unchecked((byte)((valueField >> 24) & 0xff));
                        bytes[1] = unchecked((byte)((valueField >> 16) & 0xff));
                        bytes[2] = unchecked((byte)((valueField >> 8) & 0xff));
                        break;

                    case 4:
                        bytes[0] = unchecked((byte)((valueField >> 24) & 0xff));
                        bytes[1] = unchecked((byte)((valueField >> 16) & 0xff));
                        bytes[2] = unchecked((byte)((valueField >> 8) & 0xff));
                        bytes[3] = unchecked((byte)((valueField >> 0) & 0xff));
                        break;
                }
            }
            else
            {
                switch (count)
                {
                    case 1:
                        bytes[0] = unchecked((byte)((valueField >> 0) & 0xff));
                        break;

                    case 2:
                        bytes[0] = unchecked((byte)((valueField >> 0) & 0xff));
                        bytes[1] = unchecked((byte)((valueField >> 8) & 0xff));
                        break;

                    case 3:
                        bytes[0] = unchecked((byte)((valueField >> 0) & 0xff));
                        bytes[1] = unchecked((byte)((valueField >> 8) & 0xff));
                        bytes[2] = unchecked((byte)((valueField >> 16) & 0xff));
                        break;

                    case 4:
                        bytes[0] = unchecked((byte)((valueField >> 0) & 0xff));
                        bytes[1] = unchecked((byte)((valueField >> 8) & 0xff));
                        bytes[2] = unchecked((byte)((valueField >> 16) & 0xff));
                        bytes[3] = unchecked((byte)((valueField >> 24) & 0xff));
                        break;
                }
            }
        }
        else if (type is ExifValueType.Short or
            ExifValueType.SShort)
        {
            // As with bytes, in a big-endian file the first stored short is the high 16 bits; the
            // shorts are written in the host's byte order through the span cast.
            bytes = new byte[checked(count * 2)];
            Span<ushort> shorts = bytes.AsSpan().Cast<byte, ushort>();

            if (bigEndian)
            {
                switch (count)
                {
                    case 1:
                        shorts[0] = unchecked((ushort)((valueField >> 16) & 0xffff));
                        break;

                    case 2:
                        shorts[0] = unchecked((ushort)((valueField >> 16) & 0xffff));
                        shorts[1] = unchecked((ushort)((valueField >> 0) & 0xffff));
                        break;
                }
            }
            else
            {
                switch (count)
                {
                    case 1:
                        shorts[0] = unchecked((ushort)((valueField >> 0) & 0xffff));
                        break;

                    case 2:
                        shorts[0] = unchecked((ushort)((valueField >> 0) & 0xffff));
                        shorts[1] = unchecked((ushort)((valueField >> 16) & 0xffff));
                        break;
                }
            }
        }
        else
        {
            // Any other type here is one four-byte value, so the whole field is written back in
            // the host's byte order.
            bytes = new byte[4];
            Span<uint> words = bytes.AsSpan().Cast<byte, uint>();
            words[0] = valueField;
        }

        return bytes;
    }

    /// <summary>
    /// Reverses each 8-byte element in place; trailing bytes that do not fill a whole element are
    /// left unchanged.
    /// </summary>
    private static void SwapDoubleArrayToLittleEndian(byte[] values)
    {
        Span<ulong> longs = MemoryMarshal.Cast<byte, ulong>(values.AsSpan());
        BinaryPrimitives.ReverseEndianness(longs, longs);
    }

    private static void SwapLongArrayToLittleEndian(byte[] values)
    {
        // NOTE: This also happens to swap rationals/float!
        Span<uint> ints = MemoryMarshal.Cast<byte, uint>(values.AsSpan());
        BinaryPrimitives.ReverseEndianness(ints, ints);
    }

    private static void SwapRationalArrayToLittleEndian(byte[] values)
    {
        // A rational swaps the same way as two consecutive 32-bit values.
        SwapLongArrayToLittleEndian(values);
    }

    private static void SwapShortArrayToLittleEndian(byte[] values)
    {
        Span<ushort> shorts = MemoryMarshal.Cast<byte, ushort>(values.AsSpan());
        BinaryPrimitives.ReverseEndianness(shorts, shorts);
    }

    /// <summary>
    /// Skipping zero-initialization of the stack buffer is fine because ReadExactly either fills
    /// both bytes or throws.
    /// </summary>
    [SkipLocalsInit]
    private static Endianness? TryDetectTiffByteOrder(Stream stream)
    {
        Span<byte> bom = stackalloc byte[2];

        try
        {
            // A stream shorter than two bytes throws EndOfStreamException, which is caught below
            // and yields null.
            stream.ReadExactly(bom);

            if (bom.SequenceEqual(TiffConstants.BigEndianByteOrderMarker))
            {
                return Endianness.Big;
            }

            if (bom.SequenceEqual(TiffConstants.LittleEndianByteOrderMarker))
            {
                return Endianness.Little;
            }

        }
        catch (EndOfStreamException)
        {
        }

        // Reached both for an unrecognized marker and for a short stream; Decode then returns an
        // empty list.
        return null;
    }
}
