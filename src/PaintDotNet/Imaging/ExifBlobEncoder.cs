/*
 * Turns a list of EXIF property items into one byte array laid out as a little-endian TIFF
 * structure. Encode first splits the items into per-section entry lists and adds pointer entries
 * so that each non-empty child directory can be reached. It then sizes every directory to fix its
 * offset and patches those offsets into the pointers. Only after that does it write the header and
 * the directories. GetDirectorySize and WriteDirectory must agree: both move values over four
 * bytes out of line, padded to even length.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Encodes EXIF properties as an EXIF blob, the inverse of <see cref="ExifBlobDecoder"/>: a
    /// little-endian TIFF header, the main directory (IFD0), and the EXIF, GPS and interoperability
    /// directories that its pointer entries lead to. Each directory's entries are sorted by tag and
    /// its values longer than four bytes follow it at even offsets. Values are taken as the
    /// decoder gives them, already little-endian.
    /// </summary>
    /// <remarks>
    /// The pointer tags themselves are written by the encoder, so items carrying them are
    /// dropped, as are items of an unknown section or type and items whose data is not a whole
    /// number of values.
    /// </remarks>
    internal sealed class ExifBlobEncoder
    {
        /// <summary>
        /// Two byte-order bytes, the number 42, and the four-byte offset of IFD0.
        /// </summary>
        private const int TiffHeaderSize = 8;
        /// <summary>
        /// Tag (2 bytes), type (2), count (4) and value or offset (4).
        /// </summary>
        private const int EntrySize = 12;

        private readonly IReadOnlyList<ExifPropertyItem> propertyItems;

        public ExifBlobEncoder(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
            ArgumentNullException.ThrowIfNull(propertyItems);
            this.propertyItems = propertyItems;
        }

        public byte[] Encode()
        {
            List<Entry> image = GetEntries(ExifSection.Image);
            List<Entry> photo = GetEntries(ExifSection.Photo);
            List<Entry> gps = GetEntries(ExifSection.GpsInfo);
            List<Entry> interop = GetEntries(ExifSection.Interop);

            // Pointer entries get their offsets once the layout is known.
            Entry? interopPointer = null;
            Entry? exifPointer = null;
            Entry? gpsPointer = null;
            // The interoperability pointer is added before the photo check below. Interoperability
            // items alone therefore make the photo directory non-empty and pull in the Exif
            // pointer.
            if (interop.Count > 0)
            {
                interopPointer = Entry.CreatePointer(ExifPropertyKeys.Photo.InteroperabilityTag.Path.TagID);
                photo.Add(interopPointer);
            }

            if (photo.Count > 0)
            {
                exifPointer = Entry.CreatePointer(ExifPropertyKeys.Image.ExifTag.Path.TagID);
                image.Add(exifPointer);
            }

            if (gps.Count > 0)
            {
                gpsPointer = Entry.CreatePointer(ExifPropertyKeys.Image.GPSTag.Path.TagID);
                image.Add(gpsPointer);
            }

            // The main directory is always written, even when empty, as six bytes: a zero count
            // and a zero next offset. Child directories follow in photo, GPS, interoperability
            // order.
            List<List<Entry>> directories = new List<List<Entry>> { image };
            if (photo.Count > 0)
            {
                directories.Add(photo);
            }

            if (gps.Count > 0)
            {
                directories.Add(gps);
            }

            if (interop.Count > 0)
            {
                directories.Add(interop);
            }

            // Offsets start right after the header, and every directory size is even, so every
            // directory starts at an even offset. For example, an IFD0 with two inline entries is
            // 2 + 24 + 4 = 30 bytes, so a photo directory would start at 38.
            int[] directoryOffsets = new int[directories.Count];
            int length = TiffHeaderSize;
            for (int i = 0; i < directories.Count; ++i)
            {
                directoryOffsets[i] = length;
                length = checked(length + GetDirectorySize(directories[i]));
            }

            // IndexOf compares the lists by reference, so it finds the same list object that was
            // added above.
            if (photo.Count > 0)
            {
                exifPointer!.PointerOffset = directoryOffsets[directories.IndexOf(photo)];
            }

            if (gps.Count > 0)
            {
                gpsPointer!.PointerOffset = directoryOffsets[directories.IndexOf(gps)];
            }

            if (interop.Count > 0)
            {
                interopPointer!.PointerOffset = directoryOffsets[directories.IndexOf(interop)];
            }

            // A new array is all zero, so padding bytes and the unused tail of inline value fields
            // need no writes.
            byte[] blob = new byte[length];
            Span<byte> span = blob;
            span[0] = (byte)'I';
            span[1] = (byte)'I';
            // 42 is the TIFF magic number, and the first IFD offset is 8, directly after the
            // header.
            BinaryPrimitives.WriteUInt16LittleEndian(span.Slice(2), 42);
            BinaryPrimitives.WriteUInt32LittleEndian(span.Slice(4), TiffHeaderSize);

            for (int i = 0; i < directories.Count; ++i)
            {
                WriteDirectory(span, directoryOffsets[i], directories[i]);
            }

            return blob;
        }

        private List<Entry> GetEntries(ExifSection section)
        {
            List<Entry> entries = new List<Entry>();
            foreach (ExifPropertyItem item in this.propertyItems)
            {
                // Skips null items, items of other sections, and the three pointer tags that
                // Encode adds itself.
                if (item is null || item.Path.Section != section || IsPointerTag(item.Path))
                {
                    continue;
                }

                // Example: a type of size 2 with 6 bytes of data gives count 3. With 7 bytes the
                // data does not divide evenly and the item is dropped, as is any item whose type
                // size is not positive.
                int valueSize = ExifValueTypeUtil.GetSizeInBytes(item.Value.Type);
                int dataLength = item.Value.Data.Count;
                if (valueSize <= 0 || (dataLength % valueSize) != 0)
                {
                    continue;
                }

                entries.Add(new Entry(item.Path.TagID, item.Value.Type, (uint)(dataLength / valueSize), item.Value.Data.ToArray()));
            }

            return entries;
        }

        private static bool IsPointerTag(ExifPropertyPath path)
        {
            return path == ExifPropertyKeys.Image.ExifTag.Path
                || path == ExifPropertyKeys.Image.GPSTag.Path
                || path == ExifPropertyKeys.Photo.InteroperabilityTag.Path;
        }

        private static int GetDirectorySize(List<Entry> entries)
        {
            // Counts the count field, the fixed-size entries and the next-directory offset; inline
            // values add nothing more.
            int size = 2 + (EntrySize * entries.Count) + 4;
            foreach (Entry entry in entries)
            {
                if (entry.Data.Length > 4)
                {
                    // Out-of-line values are padded to even length, so a 5-byte value takes 6
                    // bytes.
                    size = checked(size + RoundUpToEven(entry.Data.Length));
                }
            }

            return size;
        }

        private static void WriteDirectory(Span<byte> blob, int offset, List<Entry> entries)
        {
            // Sorting in place does not disturb the size computed earlier, which does not depend
            // on entry order.
            entries.Sort((a, b) => a.Tag.CompareTo(b.Tag));

            // More than 65535 entries throws OverflowException instead of wrapping the count.
            BinaryPrimitives.WriteUInt16LittleEndian(blob.Slice(offset), checked((ushort)entries.Count));
            int entryOffset = offset + 2;
            int nextDirectoryOffsetField = entryOffset + (EntrySize * entries.Count);
            // Out-of-line values are placed right after the next-directory field, in sorted entry
            // order, inside the space GetDirectorySize reserved.
            int dataOffset = nextDirectoryOffsetField + 4;

            foreach (Entry entry in entries)
            {
                Span<byte> field = blob.Slice(entryOffset, EntrySize);
                BinaryPrimitives.WriteUInt16LittleEndian(field, entry.Tag);
                BinaryPrimitives.WriteUInt16LittleEndian(field.Slice(2), (ushort)entry.Type);
                BinaryPrimitives.WriteUInt32LittleEndian(field.Slice(4), entry.Count);

                // Pointer entries carry four zero bytes of data, so they were sized as inline, and
                // their offset goes straight into the field.
                if (entry.PointerOffset is int pointerOffset)
                {
                    BinaryPrimitives.WriteUInt32LittleEndian(field.Slice(8), (uint)pointerOffset);
                }
                else if (entry.Data.Length <= 4)
                {
                    // Values of four bytes or less sit in the offset field itself, left-justified.
                    entry.Data.CopyTo(field.Slice(8));
                }
                else
                {
                    BinaryPrimitives.WriteUInt32LittleEndian(field.Slice(8), (uint)dataOffset);
                    entry.Data.CopyTo(blob.Slice(dataOffset));
                    // Advancing by the padded length keeps every out-of-line value at an even
                    // offset.
                    dataOffset += RoundUpToEven(entry.Data.Length);
                }

                entryOffset += EntrySize;
            }

            // No directory follows in the IFD chain (there is no thumbnail directory).
            BinaryPrimitives.WriteUInt32LittleEndian(blob.Slice(nextDirectoryOffsetField), 0);
        }

        /// <summary>
        /// Adds 1 only to odd values, so 5 becomes 6 and 6 stays 6. The checked context makes
        /// int.MaxValue throw instead of wrapping.
        /// </summary>
        private static int RoundUpToEven(int value) => checked(value + (value & 1));

        private sealed class Entry
        {
            public ushort Tag { get; }

            public ExifValueType Type { get; }

            public uint Count { get; }

            public byte[] Data { get; }

            /// <summary>
            /// Set only on pointer entries, once Encode knows the layout; null means the field
            /// holds Data or the offset of Data.
            /// </summary>
            public int? PointerOffset { get; set; }

            public Entry(ushort tag, ExifValueType type, uint count, byte[] data)
            {
                this.Tag = tag;
                this.Type = type;
                this.Count = count;
                this.Data = data;
            }

            public static Entry CreatePointer(ushort tag)
            {
                // Four zero bytes of Long with count 1: a placeholder sized as an inline value
                // until PointerOffset is set.
                return new Entry(tag, ExifValueType.Long, 1, new byte[4]);
            }
        }
    }
}
