using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.IO;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    internal sealed class JpegMetadataDecoder
        : MetadataDecoder
    {
        public JpegMetadataDecoder(
            IBitmapDecoder source)
            : base(source)
        {
        }

        protected override IHdrCicpMetadataDecoder? TryCreateHdrCicpMetadataDecoder()
        {
            return null;
        }

        /// <summary>
        /// JPEG Exif is read by the generic Exif decoder; the write side places it at
        /// /app1/{ushort=0}.
        /// </summary>
        protected override IExifMetadataDecoder TryCreateExifMetadataDecoder()
        {
            return new ExifMetadataDecoder(Source);
        }

        protected override IIptcMetadataDecoder TryCreateIptcMetadataDecoder()
        {
            return new JpegIptcMetadataDecoder(Source);
        }

        protected override IXmpMetadataDecoder TryCreateXmpMetadataDecoder()
        {
            return new JpegXmpMetadataDecoder(Source);
        }

        protected override ICustomMetadataDecoder? TryCreateCustomMetadataDecoder()
        {
            return null;
        }
    }

    internal sealed class JpegMetadataEncoder
        : MetadataEncoder
    {
        public JpegMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        protected override IExifMetadataEncoder TryCreateExifMetadataEncoder()
        {
            return new ExifMetadataEncoder(
                Target,
                Frame0,
                "/app1/{ushort=0}");
        }

        protected override IIptcMetadataEncoder TryCreateIptcMetadataEncoder()
        {
            return new JpegIptcMetadataEncoder(Target, Frame0);
        }

        protected override IXmpMetadataEncoder TryCreateXmpMetadataEncoder()
        {
            return new JpegXmpMetadataEncoder(Target, Frame0);
        }

        protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder()
        {
            return null;
        }
    }

    internal sealed class JpegMetadataTranscoder
        : MetadataTranscoder
    {
        public JpegMetadataTranscoder()
            : base()
        {
        }

        public override IMetadataDecoder TryCreateMetadataDecoder(
            IBitmapDecoder source)
        {
            return new JpegMetadataDecoder(source);
        }

        public override IMetadataEncoder CreateMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
        {
            return new JpegMetadataEncoder(target, frame0);
        }
    }

    internal sealed class JpegIptcMetadataEncoder
        : IptcMetadataEncoder
    {
        public JpegIptcMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        /// <summary>
        /// IPTC is written inside an 8BIM resource of a Photoshop IRB block, reusing an existing
        /// IRB block so other 8BIM resources already in the image are kept.
        /// </summary>
        public override void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems)
        {
            using IMetadataWriter irbMetadataWriter = Factory.CreateMetadataWriter(MetadataFormats.Irb, VendorIDs.Microsoft);
            using IMetadataWriter iptcUnknownKeyValueMetadataWriter = Factory.CreateMetadataWriter(MetadataFormats._8bimIptc, VendorIDs.Microsoft);
            WriteIptcPropertyItems(iptcPropertyItems, iptcUnknownKeyValueMetadataWriter, "iptc");

            // Fixed key for IPTC: "8BIM" resource 0x0404
            irbMetadataWriter.SetValue(null, (ulong)0x3842494D0404, iptcUnknownKeyValueMetadataWriter);

            using IMetadataBlockWriter frame0Ref = Frame0.CreateRef<IMetadataBlockWriter>();

            using var writerRef = frame0Ref
                .FindWriters(w => w.Format == MetadataFormats.Irb)
                .FirstOrDefault();
            if (writerRef is not null)
            {
                // We'll reuse this writer, which may contain the other 8BIM metadata blocks already written for an existing image
                writerRef.SetValue(null, (ulong)0x3842494D0404, iptcUnknownKeyValueMetadataWriter);
            }
            else
            {
                // IRB APP13 for a Photoshop metadata block, which we will write IPTC into.
                using var irbApp13MetadataWriter = Factory.CreateMetadataWriter(MetadataFormats.App13, VendorIDs.Microsoft);
                irbApp13MetadataWriter.SetValue(null, 0, irbMetadataWriter);
                // Without an existing IRB block, a new APP13 block is created to carry it.
                frame0Ref.AddWriter(irbApp13MetadataWriter);
            }
        }
    }

    internal sealed class JpegXRExifMetadataDecoder
        : ExifMetadataDecoder
    {
        public JpegXRExifMetadataDecoder(
            IBitmapDecoder source)
            : base(source)
        {
        }

        /// <summary>
        /// Color profiles found among the Exif items are filtered out and replaced by the frame's
        /// color contexts, so profiles are reported from one source only.
        /// </summary>
        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
            var frame0 = Source.Frames[0];

            // First try reading the real Exif.
            foreach (var propertyItem in base.EnumerateExifPropertyItems().ToArrayIfDebug())
            {
                // The converted context is only used to test the item and is disposed at once.
                using var ccIn = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);
                if (ccIn is null)
                {
                    yield return propertyItem;
                }
            }

            // After the real Exif, also try reading any color contexts from Frame0.
            // This is for JPEG-XR as Frame0 has all of these facilities for it.
            var colorContexts = frame0.ColorContexts.ToList();

            // With no embedded color context, a default one for the pixel format is reported so a
            // profile entry is always present when conversion succeeds.
            if (colorContexts.Count == 0)
            {
                colorContexts.Add(frame0.PixelFormat.CreateDefaultColorContext());
            }

            foreach (var cc in colorContexts)
            {
                var propertyItem = ColorContextUtil.TryConvertToExifPropertyItem(cc);
                if (propertyItem is not null)
                {
                    yield return propertyItem;
                }
            }
        }
    }

    internal sealed partial class JpegXmpMetadataDecoder
        : Disposable,
          IXmpMetadataDecoder
    {
        private static readonly byte[] extendedXmpChunkSignatureUtf8 = Encoding.ASCII.GetBytes("http://ns.adobe.com/xmp/extension/");
        private static readonly Func<byte, byte, bool> caseInsensitiveComparer = (byte b1, byte b2) => char.ToLowerInvariant((char)b1).Equals(char.ToLowerInvariant((char)b2));

        private IBitmapDecoder? decoder;
        private IBitmapFrameDecode? frame0;
        private IMetadataBlockReader? blockReader;
        private IImagingComponentFactory? factory;

        public JpegXmpMetadataDecoder(
            IBitmapDecoder source)
            : base()
        {
            // Each reference is taken separately here and released in Dispose, so this object owns
            // its own references independent of the caller's.
            this.decoder = Validate.IsNotNull(source, nameof(source)).CreateRef();
            this.frame0 = this.decoder.Frames[0].CreateRef();
            this.blockReader = this.frame0.TryCreateRef<IMetadataBlockReader>();
            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.decoder, disposing);
            DisposableUtil.Free(ref this.frame0, disposing);
            DisposableUtil.Free(ref this.blockReader, disposing);
            DisposableUtil.Free(ref this.factory, disposing);

            base.Dispose(disposing);
        }

        public XmpPacket? TryGetXmpPacket()
        {
            if (blockReader is not null)
            {
                foreach (var reader in blockReader.EnumerateReaders())
                {
                    // The first reader that parses as XMP wins; later XMP blocks are never
                    // examined.
                    var xmpPacket = XmpPacket.TryLoad(reader);

                    if (xmpPacket is not null)
                    {
                        var extendedXmpPacket = TryGetExtendedXmpPacket(reader);
                        if (extendedXmpPacket is not null)
                        {
                            return MergeXmpPackets(xmpPacket, extendedXmpPacket);
                        }
                        else
                        {
                            return xmpPacket;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Conflicts are resolved in favour of the standard packet: an attribute or child element
        /// already present with a different value is kept and the extended one dropped.
        /// </summary>
        private XmpPacket MergeXmpPackets(XmpPacket standardXmpPacket, XmpPacket extendedXmpPacket)
        {
            Validate.Begin()
                .IsNotNull(standardXmpPacket, nameof(standardXmpPacket))
                .IsNotNull(extendedXmpPacket, nameof(extendedXmpPacket))
                .Check();

            // We should have both a standard and extended packets now. The standard packet will contain a "HasExtendedXMP"
            // element, which holds the MD5 checksum of the extended packet.
            //
            // We'll do a 'best faith' merging approach: in this case if the two Description elements disagree on a namespace piece of data
            // we will ignore it from the extended packet and maintain initially loaded packet.
            var standardXDocument = standardXmpPacket.ToXDocument();
            var xmpMeta = standardXDocument.Element("{adobe:ns:meta/}xmpmeta");
            var rdf = xmpMeta.Element("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}RDF");

            var extendedXDocument = extendedXmpPacket.ToXDocument();
            var xmpMeta2 = extendedXDocument.Element("{adobe:ns:meta/}xmpmeta");
            var rdf2 = xmpMeta2.Element("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}RDF");

            // Extended Description elements are appended to the standard RDF first, so the merge
            // below treats both packets' Descriptions uniformly.
            foreach (var sourceDescriptionElement in rdf2.Elements("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description"))
            {
                // Lazily add both Description elements
                rdf.Add(sourceDescriptionElement);
            }

            // Now re-parse the tree as needed and merge the Description elements into a single element, provided they are compatible.
            var descriptionElement = rdf.Elements("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description").FirstOrDefault();
            if (descriptionElement is not null)
            {
                // ToList snapshots the elements because merged ones are removed from the tree
                // inside the loop.
                foreach (var sourceDescriptionElement in rdf.Elements("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description").Skip(1).ToList())
                {
                    if (CanMergeDescriptionElements(descriptionElement, sourceDescriptionElement))
                    {
                        BestFaithMergeElements(descriptionElement, sourceDescriptionElement);
                        // Only Descriptions that were merged are removed; ones with a differing
                        // rdf:about stay as separate Descriptions.
                        sourceDescriptionElement.Remove();
                    }
                }
            }

            // We should ensure the final element doesn't have references to the other packet.
            foreach (var description in rdf.Elements("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description"))
            {
                // HasExtendedXMP is removed so the merged packet no longer points to segments it
                // already contains.
                TryRemoveHasExtendedXMPObject(description);
            }

            return XmpPacket.Load(standardXDocument);
        }

        private bool CanMergeDescriptionElements(XElement element1, XElement element2)
        {
            var aboutAttribute = element1.Attribute("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}about");
            var aboutAttribute2 = element2.Attribute("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}about");

            // If about is missing, we can always merge
            if ((aboutAttribute is null) || (aboutAttribute2 is null))
            {
                return true;
            }

            // The XPacket spec says that rdf:about MUST have an empty string as a value.
            // But we will merge as long as an ordinal comparison says they are the same.
            if (aboutAttribute!.Value.Equals(aboutAttribute2!.Value, StringComparison.Ordinal))
            {
                return true;
            }

            return false;
        }

        private static void BestFaithMergeElements(XElement targetElement, XElement sourceElement)
        {
            foreach (var sourceAttribute in sourceElement.Attributes())
            {
                TryAddAttribute(targetElement, sourceAttribute);
            }

            foreach (var sourceChildElement in sourceElement.Elements())
            {
                TryAddElement(targetElement, sourceChildElement);
            }
        }

        private static bool TryAddAttribute(XElement targetElement, XAttribute sourceAttribute)
        {
            var ourAttribute = targetElement.Attribute(sourceAttribute.Name);
            if (ourAttribute is null)
            {
                targetElement.Add(sourceAttribute);
                return true;
            }
            else
            {
                if (ourAttribute.Value.Equals(sourceAttribute.Value, StringComparison.Ordinal))
                {
                    return true;
                }
                // Values are different -- don't merge
            }

            return false;
        }

        private static bool TryAddElement(XElement targetElement, XElement sourceChildElement)
        {
            // Only the first child with the same name is compared, so repeated elements of one
            // name are matched against that first one alone.
            var ourElement = targetElement.Element(sourceChildElement.Name);

            if (ourElement is null)
            {
                targetElement.Add(sourceChildElement);
                return true;
            }
            else
            {
                // Element values are compared as concatenated text, so structured children that
                // differ only in markup but share text count as equal.
                if (ourElement.Value.Equals(sourceChildElement.Value, StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool TryRemoveHasExtendedXMPObject(XElement descriptionElement)
        {
            var hasExtendedXMPAttribute = descriptionElement.Attribute("{http://ns.adobe.com/xmp/note/}HasExtendedXMP");
            if (hasExtendedXMPAttribute is not null)
            {
                hasExtendedXMPAttribute.Remove();
                return true;
            }

            var hasExtendedXMPElement = descriptionElement.Element("{http://ns.adobe.com/xmp/note/}HasExtendedXMP");
            if (hasExtendedXMPElement is not null)
            {
                hasExtendedXMPElement.Remove();
                return true;
            }

            return false;
        }

        private static ExtendedXMPChunk? TryGetExtendedXMPChunk(IMetadataReader reader, string md5Guid)
        {
            // md5Guid is a 32 char GUID that contains the GUID value, comprising ASCII-encoded hex chars 0-9A-F.

            if (md5Guid.Length != 32)
            {
                // Callers must pass the 32-character hex MD5 taken from xmpNote:HasExtendedXMP;
                // other lengths are rejected before any bytes are read.
                throw new ArgumentException("md5Guid must be exactly 32 chars in length");
            }

            var md5GuidAsciiEncoded = Encoding.ASCII.GetBytes(md5Guid);
            if (md5GuidAsciiEncoded.Length != md5Guid.Length)
            {
                throw new ArgumentException("md5Guid must be ASCII encoded (1 byte per char)");
            }

            // Here we are merely iterating through the metadata item and reading it as JPEG encoded data.
            // The result will look like this: 
            //   FF E1 LLLL http://ns.adobe.com/xmp/extension/ 00 [32-byte md5Guid] [4-byte total length] [4-byte chunk offset] [n-bytes chunk data]
            // but letters are used here so we can make a statement about endianness: upper-most numbers are always big endian in a JPEG.

            var encodingStream = new MemoryStream();

            // The reader is re-serialized as a JPEG segment so its raw bytes can be matched
            // against the extended XMP layout.
            using (var writer = reader.ToMetadataWriter())
            {
                writer.SerializeMetadataContent(encodingStream, ContainerFormats.Jpeg);
                encodingStream.Position = 0;
            }

            const int app1MarkerHiByte = 0xFF;
            const int app1MarkerLoByte = 0xE1;

            // Check JPEG APP1 marker.
            if (encodingStream.TryReadByte() != app1MarkerHiByte)
            {
                return null;
            }

            if (encodingStream.TryReadByte() != app1MarkerLoByte)
            {
                return null;
            }

            // Check JPEG chunk length
            if (encodingStream.TryReadUInt16() is null)
            {
                return null;
            }

            // Check Extended XMP signature
            if (!encodingStream.AreNextBytesEqualTo(extendedXmpChunkSignatureUtf8, caseInsensitiveComparer))
            {
                return null;
            }

            // Check signature ending word
            if (encodingStream.ReadByte() is not 0x00)
            {
                return null;
            }

            // Check GUID
            if (!encodingStream.AreNextBytesEqualTo(md5GuidAsciiEncoded, caseInsensitiveComparer))
            {
                return null;
            }

            // All is well. This should be an extended XMP chunk now
            var totalLength = encodingStream.TryReadUInt32();
            if (totalLength is null)
            {
                return null;
            }

            // The stream reader's uint result is reversed here because the field is stored
            // big-endian; the chunk offset below is treated the same way.
            totalLength = UInt32Util.ReverseEndianness(totalLength.Value);

            // The raw chunk offset
            var chunkOffsetRaw = encodingStream.TryReadUInt32();
            if (chunkOffsetRaw is null)
            {
                return null;
            }

            var chunkOffset = UInt32Util.ReverseEndianness(chunkOffsetRaw.Value);

            // Data is the rest of the block
            var remainingLength = encodingStream.Length - encodingStream.Position;
            // A JPEG segment cannot carry more than 65535 bytes, so anything longer is not taken
            // as a single chunk.
            if (remainingLength > 65535)
            {
                return null;
            }

            int remainingLengthInt = checked((int)remainingLength);

            // The rented buffer is owned by the returned chunk and released when that chunk is
            // disposed.
            var remainingData = ArrayUtil.Rent<byte>(remainingLengthInt);
            encodingStream.ReadExactly(remainingData.Array!, 0, remainingLengthInt);

            return new ExtendedXMPChunk(md5Guid, totalLength.Value, chunkOffset, remainingData);
        }

        private sealed class ExtendedXMPChunk
            : Disposable
        {
            private ArrayPoolBuffer<byte>? data;

            public string MD5Guid { get; }
            
            public uint TotalLength { get; }

            public uint ChunkOffset { get; }

            public ArrayPoolBuffer<byte> Data => data!;

            public ExtendedXMPChunk(string md5Guid, uint totalLength, uint chunkOffset, ArrayPoolBuffer<byte> data)
                : base()
            {
                MD5Guid = md5Guid;
                TotalLength = totalLength;
                ChunkOffset = chunkOffset;
                this.data = data;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    data?.Dispose();
                    data = null;
                }

                base.Dispose(disposing);
            }
        }
    }
    
    internal sealed partial class JpegXmpMetadataEncoder
        : XmpMetadataEncoder
    {
        private IImagingComponentFactory? factory;

        public JpegXmpMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns one complete APP1 segment when the packet fits, otherwise a stub standard
        /// segment followed by extended segments; each yielded array is a copy, so the shared
        /// buffer can be reused.
        /// </summary>
        private IEnumerable<byte[]> CreateApp1XmpChunksForXmpPacket(XmpPacket xmpPacket)
        {
            /* XMP data needs to be placed in one or more consecutive APP1 marker segments, beginning immediately following the
             * marker for Start Of Image (SOI) and preceding the APP0 marker for JFIF, if present.
             * Notes:
             *   The JFIF specification requires the APP0 marker for JFIF to be placed before the APP1 marker for XMP.
             *   A standard XMP packet cannot exceed 64KB. However an extended mode is specified to handle XMP data that exceeds 64KB.
             *   Extended XMP data, exceeding 64KB, take additional APP1 markers (after the 64 KB standard XMP packet).
             *
             * An APP1 marker segment for XMP begins as follows:
             *   Marker Bytes      Length    Chunk data
             *   ==================================================================================
             *   0xFF, 0xE1        2 bytes   Contains APP1 marker 0xFFE1
             *   Length            2 bytes   Length of the APP1 data segment
             *                               The length is specified in network byte order, that is, most significant byte first.
             *   "http://ns.adobe.com/xap/1.0/"
             *                     29 bytes  XMP identifier ( 28 characters + a byte containing 0x00)
             */
            using var _0_finallyFreeOutput = PooledNativeList<byte>.Get();

            // We must prepare for Extended XMP here. We should keep the standard XMP intact as best as possible which means don't touch the namespace.
            // That said we can add the xmpNote:HasExtendedXMP element, which has an attribute that can contain the MD5 checksum.

            var xmpPacketNamespaceUnchangedXml = xmpPacket.ToString();
            var xmpPacketNamespaceUnchangedUtf8 = Encoding.UTF8.GetBytes(xmpPacketNamespaceUnchangedXml);

            _0_finallyFreeOutput.Clear();
            WriteApp1ChunkForStandardXmpPacket(_0_finallyFreeOutput, xmpPacketNamespaceUnchangedUtf8);

            // The 65535 limit is checked against the whole segment including marker, zeroed length
            // field and xap identifier, so the XMP itself must be somewhat smaller than 64 KB to
            // stay in one segment.
            if (_0_finallyFreeOutput.Count <= 65535)
            {
                // Packet is small enough to fit into a standard, regular JPEG chunk
                yield return _0_finallyFreeOutput.ToArray();
            }
            else
            {
                // Packet does not fit. Begin building the extended XMP.
                // First take note of the original XMP data MD5 hash, which will be converted to ASCII-encoded hex
                var md5Hash = MD5.HashData(xmpPacketNamespaceUnchangedUtf8);
                // Uppercase two-digit hex per byte gives exactly 32 ASCII characters for the
                // 16-byte MD5, the length the decoder's chunk lookup requires.
                var md5HashAscii = md5Hash.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)).Join(string.Empty);

                // The standard packet only refers to the extended XMP via xmpNote:HasExtendedXMP="md5".
                var newPacketStartXml =
                    "<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>" + Environment.NewLine +
                    "  <x:xmpmeta xmlns:x =\"adobe:ns:meta/\">" + Environment.NewLine +
                    "    <rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">" + Environment.NewLine +
                    "      <rdf:Description rdf:about=\"\" xmlns:xmpNote=\"http://ns.adobe.com/xmp/note/\" xmpNote:HasExtendedXMP=\"" + md5HashAscii + "\" />" + Environment.NewLine +
                    "    </rdf:RDF>" + Environment.NewLine +
                    "  </x:xmpmeta>";

                var xpacketEndXml = Environment.NewLine + "<?xpacket end=\"w\"?>";

                // Pad. A good XMP parser won't care, but Adobe says to use at least 2 Kbytes of padding.
                const int padToSize = 1024;
                var currentSizeWithoutPadding = Encoding.UTF8.GetByteCount(newPacketStartXml) + Encoding.UTF8.GetByteCount(xpacketEndXml);
                // Padding only applies when the stub is under 1024 bytes; a larger stub gets none
                // rather than a negative count.
                var totalPaddingToApply = Math.Max(0, padToSize - currentSizeWithoutPadding);
                var paddedNewXmpPacketStartXml = newPacketStartXml + new string(' ', totalPaddingToApply) + xpacketEndXml;

                _0_finallyFreeOutput.Clear();
                // The stub replaces the full packet in the standard segment, and it alone carries
                // the MD5 link to the extended data.
                WriteApp1ChunkForStandardXmpPacket(_0_finallyFreeOutput, paddedNewXmpPacketStartXml);
                yield return _0_finallyFreeOutput.ToArray();

                var extendedXmpChunkSignatureUtf8 = Encoding.ASCII.GetBytes("http://ns.adobe.com/xmp/extension/");
                var md5HashBytes = Encoding.ASCII.GetBytes(md5HashAscii);

                // Then just write the raw XMP to N APP1 chunks in JPEG
                const int maxChunkDataLength = 65400;  // Must leave room for the headers, as a JPEG data block holds at most 65535 bytes

                // The MD5 and the chunked data are both taken from the unchanged full packet, not
                // from the padded stub, so a reader can reassemble by offset and check the hash.
                var extendedReadCursor = 0;
                var extendedDataUtf8Length = checked((uint)xmpPacketNamespaceUnchangedUtf8.Length);
                while (extendedReadCursor < xmpPacketNamespaceUnchangedUtf8.Length)
                {
                    // Each extended segment carries at most 65400 data bytes; for example a
                    // 150000-byte packet yields chunks at offsets 0, 65400 and 130800, the last
                    // holding 19200 bytes.
                    int thisChunkDataEndCursor = Math.Min(xmpPacketNamespaceUnchangedUtf8.Length, (extendedReadCursor + maxChunkDataLength));
                    var thisChunkDataLength = thisChunkDataEndCursor - extendedReadCursor;

                    _0_finallyFreeOutput.Clear();
                    _0_finallyFreeOutput.Add(0xFF);
                    _0_finallyFreeOutput.Add(0xE1);
                    // The length field is left as zero here; the bytes after the marker are laid
                    // out in the same order the decoder parses them.
                    _0_finallyFreeOutput.Add(0);
                    _0_finallyFreeOutput.Add(0);

                    // extended XMP signature
                    _0_finallyFreeOutput.AddRange(extendedXmpChunkSignatureUtf8);

                    _0_finallyFreeOutput.Add(0);
                    _0_finallyFreeOutput.AddRange(md5HashBytes);

                    AddBytes(_0_finallyFreeOutput, UInt32Util.GetBytesBigEndian(extendedDataUtf8Length));
                    // Offsets and total length are written big-endian, matching the decoder, which
                    // byte-reverses the values it reads.
                    AddBytes(_0_finallyFreeOutput, UInt32Util.GetBytesBigEndian(checked((uint)extendedReadCursor)));

                    ReadOnlySpan<byte> myChunk = xmpPacketNamespaceUnchangedUtf8.AsSpan(extendedReadCursor, thisChunkDataLength);
                    _0_finallyFreeOutput.AddRange(myChunk);

                    yield return _0_finallyFreeOutput.ToArray();
                    extendedReadCursor = thisChunkDataEndCursor;
                }
            }
        }

        private static void WriteApp1ChunkForStandardXmpPacket(ICollection<byte> output, string xmpPacketXml)
        {
            var xmpPacketXmlUtf8 = Encoding.UTF8.GetBytes(xmpPacketXml);
            WriteApp1ChunkForStandardXmpPacket(output, xmpPacketXmlUtf8);
        }

        /// <summary>
        /// Writes marker, a zero length field, the xap identifier with its terminating zero byte,
        /// then the packet bytes.
        /// </summary>
        private static void WriteApp1ChunkForStandardXmpPacket(ICollection<byte> output, byte[] xmpPacketXmlUtf8)
        {
            // Regular, lame-o-sauce standard XMP
            output.Add(0xFF);
            output.Add(0xE1);

            output.Add(0x00);
            output.Add(0x00);
            var app1HeaderStart = Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/");
            output.AddRange(app1HeaderStart);
            output.Add(0x00);

            output.AddRange(xmpPacketXmlUtf8);
        }

        private static void AddBytes(ICollection<byte> output, (byte b1, byte b2, byte b3, byte b4) bytes)
        {
            output.Add(bytes.b1);
            output.Add(bytes.b2);
            output.Add(bytes.b3);
            output.Add(bytes.b4);
        }
    }
}
