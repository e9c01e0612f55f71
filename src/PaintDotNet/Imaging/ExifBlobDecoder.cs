/*
 * Reads TIFF-structured EXIF data from a stream and returns a flat list of property items, each
 * keyed by section and tag. Decode checks the byte-order marker and version, then
 * GatherDirectoryEntries walks the first directory and any Exif, GPS and Interoperability
 * sub-directories it points to. Each entry's value comes from its inline offset field when it fits
 * there, and otherwise is read from the stream. Multi-byte values read from a big-endian stream
 * are byte-swapped before use.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides functionality for decoding EXIF blobs to an array of EXIF properties.
    /// </summary>
    /// <remarks>
    /// This is not a design-ready implementation, just a hack-in for the time being.
    /// Currently only TIFF Metadata Records IFD parsing is implemented.
    /// </remarks>
    internal static class ExifBlobDecoder
    {
        /// <summary>
        /// Returns an empty list when the marker is not recognised, the stream is shorter than two
        /// bytes, or the version is not 42. Entries whose data cannot be located are skipped rather
        /// than reported.
        /// </summary>
        public static IReadOnlyList<ExifPropertyItem> Decode(Stream stream)
        {
            _ = Validate.IsNotNull(stream);

            var exifPropertyItems = new List<ExifPropertyItem>();

            var endianness = TryDetectTiffByteOrder(stream);
            if (endianness is not null)
            {
                // leaveOpen keeps the caller's stream open after the reader is disposed.
                using var reader = new EndianBinaryReader(stream, endianness.Value, leaveOpen: true);

                var tiffVersionNumber = reader.ReadUInt16();

                if (tiffVersionNumber == 42)
                {
                    var firstIfdOffset = reader.ReadUInt32();
                    reader.Position = firstIfdOffset;
                    var directoryEntries = GatherDirectoryEntries(reader, firstIfdOffset);
                    var bigEndian = reader.Endianness == Endianness.Big;

                    foreach (var (exifSection, ifdEntry) in directoryEntries)
                    {
                        byte[] valueBytes;

                        // Small values live directly in the 4-byte offset field, so no extra read
                        // is needed for them.
                        if (ExifValueTypeUtil.ValueFitsInOffsetField(ifdEntry.Type, ifdEntry.Count))
                        {
                            valueBytes = GetValueBytesFromOffset(in ifdEntry, bigEndian);
                        }
                        else
                        {
                            // The offset points to a value, so let's actually get the value out.
                            var valueSize = checked(ifdEntry.Count * ExifValueTypeUtil.GetSizeInBytes(ifdEntry.Type));
                            // Zero-length values carry nothing, and the int cast below needs a
                            // size no larger than int.MaxValue. For example, a Rational entry with
                            // a count of 3 needs 3 × 8 = 24 bytes. The checked multiply throws an
                            // OverflowException out of Decode if it overflows.
                            if (valueSize == 0 || valueSize > int.MaxValue)
                            {
                                continue;
                            }

                            var valueOffset = ifdEntry.Offset;

                            // Values whose byte range runs past the end of the stream are dropped
                            // rather than partly read.
                            var isWithinStream = checked(valueOffset + valueSize) <= reader.Length;

                            if (!isWithinStream)
                            {
                                continue;
                            }

                            reader.Position = valueOffset;
                            valueBytes = reader.ReadBytes((int)valueSize);

                            // Need to swap the byte ordering if it needs to be little endian
                            if (bigEndian)
                            {
                                // Each element is reversed in place according to its width.
                                // Single-byte types, and any type not listed, are kept exactly as
                                // read.
                                switch (ifdEntry.Type)
                                {
                                    case ExifValueType.Byte:
                                    case ExifValueType.Ascii:
                                    case ExifValueType.SByte:
                                    case ExifValueType.Undefined:
                                    default:
                                        // Don't need to do anything with this type
                                        break;

                                    case ExifValueType.Short:
                                    case ExifValueType.SShort:
                                        SwapShortArrayToLittleEndian(valueBytes);
                                        break;

                                    case ExifValueType.Long:
                                    case ExifValueType.SLong:
                                    case ExifValueType.Float:
                                        SwapLongArrayToLittleEndian(valueBytes);
                                        break;

                                    case ExifValueType.Rational:
                                    case ExifValueType.SRational:
                                        SwapRationalArrayToLittleEndian(valueBytes);
                                        break;

                                    case ExifValueType.Double:
                                        SwapDoubleArrayToLittleEndian(valueBytes);
                                        break;
                                }
                            }
                        }

                        // Every entry that survives the checks above becomes exactly one item.
                        var exifPropertyPath = new ExifPropertyPath(exifSection, ifdEntry.Tag);
                        var exifValue = new ExifValue(ifdEntry.Type, valueBytes);
                        var exifPropertyItem = new ExifPropertyItem(exifPropertyPath, exifValue);
                        exifPropertyItems.Add(exifPropertyItem);
                    }
                }
            }

            return exifPropertyItems;
        }

        /// <summary>
        /// Uses a queue that starts with the first directory, tagged as the Image section. Only
        /// three pointer tags reach other directories. The Exif and GPS pointers count only when
        /// found in Image, and the Interoperability pointer only when found in Photo.
        /// </summary>
        private static IReadOnlyList<(ExifSection ExifSection, TiffIfdEntry IfdEntry)> GatherDirectoryEntries(EndianBinaryReader reader, uint firstIfdOffset)
        {
            var entriesList = new List<(ExifSection ExifSection, TiffIfdEntry IfdEntry)>();

            // Each pointer is followed at most once, so at most four directories are read, even if
            // pointer tags repeat or point back into each other.
            var hasEnqueuedExifIfdDirectory = false;
            var hasEnqueuedGpsIfdDirectory = false;
            var hasEnqueuedInteroperabilityIfdDirectory = false;

            var directoryWorkList = new Deque<(ExifSection ExifSection, uint directoryOffset)>();
            directoryWorkList.Enqueue((ExifSection.Image, firstIfdOffset));

            while (directoryWorkList.Count > 0)
            {
                var (exifSection, directoryOffset) = directoryWorkList.Dequeue();

                // A directory that starts at or beyond the end of the stream is skipped.
                if (directoryOffset >= (ulong)reader.Length)
                {
                    continue;
                }

                reader.Position = directoryOffset;
                var directoryEntryCount = reader.ReadUInt16();

                if (directoryEntryCount == 0)
                {
                    continue;
                }

                // Reserves space for this directory's entries in advance; some of them may turn
                // out to be pointers and will not be added.
                entriesList.EnsureCapacity(entriesList.Count + directoryEntryCount);

                for (int i = 0; i < directoryEntryCount; ++i)
                {
                    // Each iteration builds the next entry from the reader, so nothing may change
                    // the reader position inside this loop.
                    var ifdEntry = new TiffIfdEntry(reader);
                    var exifPropertyPath = new ExifPropertyPath(exifSection, ifdEntry.Tag);

                    if (exifSection == ExifSection.Image)
                    {
                        if (exifPropertyPath == ExifPropertyKeys.Image.ExifTag.Path)
                        {
                            if (hasEnqueuedExifIfdDirectory)
                            {
                                continue;
                            }

                            hasEnqueuedExifIfdDirectory = true;
                            // Pointer entries are consumed: their Offset becomes the sub-directory
                            // position, and the pointer itself never appears in the result.
                            directoryWorkList.Enqueue((ExifSection.Photo, ifdEntry.Offset));
                            continue;
                        }
                        else if (exifPropertyPath == ExifPropertyKeys.Image.GPSTag.Path)
                        {
                            if (hasEnqueuedGpsIfdDirectory)
                            {
                                continue;
                            }

                            hasEnqueuedGpsIfdDirectory = true;
                            directoryWorkList.Enqueue((ExifSection.Gps, ifdEntry.Offset));
                            continue;
                        }
                    }
                    else if (exifSection == ExifSection.Photo)
                    {
                        if (exifPropertyPath == ExifPropertyKeys.Photo.InteroperabilityTag.Path)
                        {
                            if (hasEnqueuedInteroperabilityIfdDirectory)
                            {
                                continue;
                            }

                            hasEnqueuedInteroperabilityIfdDirectory = true;
                            directoryWorkList.Enqueue((ExifSection.Interoperability, ifdEntry.Offset));
                            continue;
                        }
                    }

                    // Every entry that is not a pointer, including any unrecognised tag, is kept
                    // together with its section.
                    entriesList.Add((exifSection, ifdEntry));
                }
            }

            return entriesList;
        }

        /// <summary>
        /// Rebuilds an inline value from the offset field, already read as a uint. In big-endian
        /// data the first byte is the most significant. For example, with offset 0x12345678 and
        /// Byte count 2, big-endian gives 0x12, 0x34 and little-endian gives 0x78, 0x56.
        /// </summary>
        private static byte[] GetValueBytesFromOffset(in TiffIfdEntry entry, bool bigEndian)
        {
            ExifValueType type = entry.Type;
            uint count = entry.Count;
            uint offset = entry.Offset;

            if (count == 0)
            {
                return [];
            }

            byte[] bytes;

            if (type == ExifValueType.Byte || type == ExifValueType.Ascii || type == ExifValueType.SByte || type == ExifValueType.Undefined)
            {
                // A count outside 1–4 leaves the array zero-filled, because no case writes to it.
                bytes = new byte[unchecked((int)count)];

                if (bigEndian)
                {
                    switch (count)
                    {
                        case 1:
                            bytes[0] = unchecked((byte)((offset >> (3 * 8)) & 0xff));
                            break;
                        case 2:
                            bytes[0] = unchecked((byte)((offset >> (3 * 8)) & 0xff));
                            bytes[1] = unchecked((byte)((offset >> (2 * 8)) & 0xff));
                            break;
                        case 3:
                            bytes[0] = unchecked((byte)((offset >> (3 * 8)) & 0xff));
                            bytes[1] = unchecked((byte)((offset >> (2 * 8)) & 0xff));
                            bytes[2] = unchecked((byte)((offset >> (1 * 8)) & 0xff));
                            break;
                        case 4:
                            bytes[0] = unchecked((byte)((offset >> (3 * 8)) & 0xff));
                            bytes[1] = unchecked((byte)((offset >> (2 * 8)) & 0xff));
                            bytes[2] = unchecked((byte)((offset >> (1 * 8)) & 0xff));
                            bytes[3] = unchecked((byte)((offset >> (0 * 8)) & 0xff));
                            break;
                    }
                }
                else
                {
                    switch (count)
                    {
                        case 1:
                            bytes[0] = unchecked((byte)((offset >> (0 * 8)) & 0xff));
                            break;
                        case 2:
                            bytes[0] = unchecked((byte)((offset >> (0 * 8)) & 0xff));
                            bytes[1] = unchecked((byte)((offset >> (1 * 8)) & 0xff));
                            break;
                        case 3:
                            bytes[0] = unchecked((byte)((offset >> (0 * 8)) & 0xff));
                            bytes[1] = unchecked((byte)((offset >> (1 * 8)) & 0xff));
                            bytes[2] = unchecked((byte)((offset >> (2 * 8)) & 0xff));
                            break;
                        case 4:
                            bytes[0] = unchecked((byte)((offset >> (0 * 8)) & 0xff));
                            bytes[1] = unchecked((byte)((offset >> (1 * 8)) & 0xff));
                            bytes[2] = unchecked((byte)((offset >> (2 * 8)) & 0xff));
                            bytes[3] = unchecked((byte)((offset >> (3 * 8)) & 0xff));
                            break;
                    }
                }
            }
            else if (type == ExifValueType.Short || type == ExifValueType.SShort)
            {
                // At most two shorts fit in the field. Big-endian takes the high half first, so
                // 0x12345678 with count 1 gives 0x1234. Values are written through a ushort view
                // of the array, which uses the machine's byte order.
                bytes = new byte[unchecked((int)count * sizeof(ushort))];
                var u16Values = bytes.AsSpan().Cast<byte, ushort>();

                if (bigEndian)
                {
                    switch (count)
                    {
                        case 1:
                            u16Values[0] = unchecked((ushort)((offset >> (1 * 16)) & 0xffff));
                            break;
                        case 2:
                            u16Values[0] = unchecked((ushort)((offset >> (1 * 16)) & 0xffff));
                            u16Values[1] = unchecked((ushort)((offset >> (0 * 16)) & 0xffff));
                            break;
                    }
                }
                else
                {
                    switch (count)
                    {
                        case 1:
                            u16Values[0] = unchecked((ushort)((offset >> (0 * 16)) & 0xffff));
                            break;
                        case 2:
                            u16Values[0] = unchecked((ushort)((offset >> (0 * 16)) & 0xffff));
                            u16Values[1] = unchecked((ushort)((offset >> (1 * 16)) & 0xffff));
                            break;
                    }
                }
            }
            else
            {
                // Every other type stores the whole 4-byte field as a single uint, without looking
                // at count or bigEndian.
                bytes = new byte[sizeof(uint)];
                bytes.AsSpan().Cast<byte, uint>()[0] = offset;
            }

            return bytes;
        }

        private static void SwapDoubleArrayToLittleEndian(byte[] values)
        {
            var valuesU64 = values.AsSpan().Cast<byte, ulong>();
            // Reverses the bytes within each 8-byte element, in place.
            BinaryPrimitives.ReverseEndianness(valuesU64, valuesU64);
        }

        private static void SwapLongArrayToLittleEndian(byte[] values)
        {
            var valuesU32 = values.AsSpan().Cast<byte, uint>();
            // Reverses the bytes within each 4-byte element, in place.
            BinaryPrimitives.ReverseEndianness(valuesU32, valuesU32);
        }

        private static void SwapRationalArrayToLittleEndian(byte[] values)
        {
            // Rational values are 2 u32's -- the improper fraction's numerator and denominator.
            // So this just becomes a matter of swapping u32's.
            SwapLongArrayToLittleEndian(values);
        }

        private static void SwapShortArrayToLittleEndian(byte[] values)
        {
            var valuesU16 = values.AsSpan().Cast<byte, ushort>();
            // Reverses the bytes within each 2-byte element, in place.
            BinaryPrimitives.ReverseEndianness(valuesU16, valuesU16);
        }

        /// <summary>
        /// Skipping zero-initialisation is harmless here, because ReadExactly either fills both
        /// bytes or throws before they are compared.
        /// </summary>
        [SkipLocalsInit]
        private static Endianness? TryDetectTiffByteOrder(Stream stream)
        {
            Span<byte> marker = stackalloc byte[2];

            try
            {
                // This consumes two bytes from the stream's current position, so the version
                // number is read next. Only end-of-stream is caught; other exceptions propagate to
                // the caller.
                stream.ReadExactly(marker);

                if (marker.SequenceEqual(TiffConstants.BigEndianByteOrderMarker))
                {
                    return Endianness.Big;
                }
                else if (marker.SequenceEqual(TiffConstants.LittleEndianByteOrderMarker))
                {
                    return Endianness.Little;
                }
            }
            catch (EndOfStreamException)
            {
            }

            return null;
        }
    }
}
