/*
 * Reads the XMP packet from the first frame of a JPEG decoder and, when an extended XMP packet
 * goes with it, folds the two into one packet. The constructor takes references on the decoder,
 * its first frame and that frame's metadata block reader, and Dispose releases them.
 * TryGetXmpPacket walks the block's readers and stops at the first one that loads as XMP. It
 * passes that same reader to TryGetExtendedXmpPacket, and a result there is merged by
 * MergeXmpPackets, which works only on XDocument clones. TryGetExtendedXMPChunk parses one APP1
 * extended-XMP segment into an ExtendedXMPChunk that owns a pooled byte buffer.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using PaintDotNet.Windows;
#nullable enable

namespace PaintDotNet.Data
{
    internal sealed partial class JpegXmpDecoder
        : Disposable,
          IXmpDecoder
    {
        /// <summary>
        /// Compared against the start of an extended XMP segment. The NUL that ends the signature
        /// is read separately.
        /// </summary>
        private static readonly byte[] extendedXmpChunkSignatureUtf8 = Encoding.ASCII.GetBytes("http://ns.adobe.com/xmp/extension/");
        /// <summary>
        /// Lowercases each byte widened to char before comparing, so 'A' (0x41) and 'a' (0x61)
        /// match. It is used for both the signature and the MD5 hex text, so lowercase hex in a
        /// file matches uppercase input.
        /// </summary>
        private static readonly Func<byte, byte, bool> caseInsensitiveComparer =
            (b1, b2) => char.ToLowerInvariant((char)b1).Equals(char.ToLowerInvariant((char)b2));

        private IBitmapDecoder? decoder;
        private IBitmapFrameDecode? frame0;
        private IMetadataBlockReader? blockReader;
        private IImagingComponentFactory? factory;

        public JpegXmpDecoder(
            IBitmapDecoder source)
        {
            this.decoder = source.Verify().IsNotNull().CreateRef();
            this.frame0 = this.decoder.Frames[0].CreateRef();
            // May be null when the frame exposes no block reader, and then TryGetXmpPacket returns
            // null.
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
            // https://hub.packtpub.com/how-to-embed-adobe-xmp-metadata-into-a-jpeg-file-tutorial/
            // https://www.w3.org/TR/jpegxr/#iimx_StandardXMPExtensions

            if (this.blockReader is not null)
            {
                // Only the first reader that loads as XMP is used. Later readers are never
                // examined, even when the first one has no extended packet.
                foreach (var metadataReader in this.blockReader.EnumerateReaders())
                {
                    var standardXmpPacket = XmpPacket.TryLoad(metadataReader);

                    if (standardXmpPacket is not null)
                    {
                        // The reader that held the standard packet is the one searched for its
                        // extended counterpart.
                        var extendedXmpPacket = TryGetExtendedXmpPacket(metadataReader);

                        if (extendedXmpPacket is not null)
                        {
                            var mergedXmpPacket = this.MergeXmpPackets(standardXmpPacket, extendedXmpPacket);
                            return mergedXmpPacket;
                        }
                        else
                        {
                            return standardXmpPacket;
                        }
                    }
                }
            }

            return null;
        }

        private XmpPacket? MergeXmpPackets(
            XmpPacket standardXmpPacket,
            XmpPacket extendedXmpPacket)
        {
            Validate.Begin()
                .IsNotNull(standardXmpPacket, nameof(standardXmpPacket))
                .IsNotNull(extendedXmpPacket, nameof(extendedXmpPacket))
                .Check();

            // We follow this approach for "best faith" merging (when the XMP extension implementation doesn't provide an obvious implementation):
            // 1. Clone the standard XMP packet. The following steps are applied to this clone.
            // 2. For every rdf:Description element in the extended XMP packet:
            // 3.   If a matching element (or attribute) exists in the standard packet, ignore this extended element.
            // 4.   Otherwise, add it to the standard XMP packet.
            // 5. Remove any xmpNote:HasExtendedXMP elements/attributes.

            // Create an XDocument that is a clone of the standard XMP packet
            var mergedXmpDocument = standardXmpPacket.ToXDocument(); // does not alter standardXmpPacket
            // Despite the name, this is the clone's rdf:RDF element, the parent that extended
            // Descriptions are appended to. A packet without x:xmpmeta or rdf:RDF throws
            // NullReferenceException at the null-forgiving operators.
            var standardXmpDescriptionElements = mergedXmpDocument.Element(
                "{adobe:ns:meta/}xmpmeta")!.Element(
                "{http://www.w3.org/1999/02/22-rdf-syntax-ns#}RDF")!;

            // Traverse the extended XMP packet
            var extendedXmpDescriptionElements = extendedXmpPacket.ToXDocument().Element(
                "{adobe:ns:meta/}xmpmeta")!.Element(
                "{http://www.w3.org/1999/02/22-rdf-syntax-ns#}RDF")!.Elements(
                "{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description");

            foreach (var extendedXmpDescriptionElement in extendedXmpDescriptionElements)
            {
                // Add copies an element that already has a parent. The extended document therefore
                // stays intact, and the clone gains its Descriptions after its own.
                standardXmpDescriptionElements.Add(extendedXmpDescriptionElement);
            }

            // The merge target is the first Description in the clone. That is the standard
            // packet's own when it has one, and otherwise the first appended extended one.
            var standardXmpDescriptionElement = standardXmpDescriptionElements.Elements(
                "{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description")
                .FirstOrDefault();

            if (standardXmpDescriptionElement is not null)
            {
                // Skip(1) makes every later Description a candidate, including further
                // Descriptions the standard packet already had, not only the appended extended
                // ones.
                var extendedXmpDescriptionElements2 = standardXmpDescriptionElements.Elements(
                        "{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description")
                    .Skip(1);

                foreach (var extendedXmpDescriptionElement in extendedXmpDescriptionElements2)
                {
                    // A candidate whose rdf:about disagrees with the target's stays as a separate
                    // Description.
                    if (this.CanMergeDescriptionElements(standardXmpDescriptionElement, extendedXmpDescriptionElement))
                    {
                        BestFaithMergeElements(standardXmpDescriptionElement, extendedXmpDescriptionElement);

                        // Only remove elements if they were successfully merged
                        extendedXmpDescriptionElement.Remove();
                    }
                }
            }

            // Handle xmpNote:HasExtendedXMP elements or attributes
            foreach (var descriptionElement in standardXmpDescriptionElements.Elements("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description"))
            {
                // Runs over all Descriptions left after merging, so the marker is also stripped
                // from any unmerged extended Description.
                TryRemoveHasExtendedXMPObject(descriptionElement);
            }

            var result = XmpPacket.Load(mergedXmpDocument);
            return result;
        }

        /// <summary>
        /// Merging is allowed when either element lacks rdf:about, or when both values are equal
        /// ordinally. For example, about="" with about="" merges, while about="" with about="a"
        /// does not.
        /// </summary>
        private bool CanMergeDescriptionElements(
            XElement element1,
            XElement element2)
        {
            var element1aboutAttribute = element1.Attribute("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}about");
            var element2aboutAttribute = element2.Attribute("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}about");

            if (element1aboutAttribute is null || element2aboutAttribute is null)
            {
                return true;
            }

            if (element1aboutAttribute.Value.Equals(element2aboutAttribute.Value, StringComparison.Ordinal))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Attributes are taken before child elements, and on a name clash the target keeps its own
        /// value. The results of the Try helpers are ignored, so conflicting values are dropped
        /// without notice.
        /// </summary>
        private static void BestFaithMergeElements(
            XElement targetElement,
            XElement sourceElement)
        {
            // Attributes() also yields namespace declarations and rdf:about, so any xmlns prefixes
            // the target lacks are carried over along with the properties.
            var sourceAttributes = sourceElement.Attributes();

            foreach (var sourceAttribute in sourceAttributes)
            {
                TryAddAttribute(targetElement, sourceAttribute);
            }

            var sourceChildElements = sourceElement.Elements();

            foreach (var sourceChildElement in sourceChildElements)
            {
                TryAddElement(targetElement, sourceChildElement);
            }
        }

        /// <summary>
        /// Matches by name only. Returns true when the attribute was added or the target already
        /// holds the same value, and false on a differing value, which stays unchanged. For
        /// example, a target dc:format="image/jpeg" and a source "image/png" give false and keep
        /// "image/jpeg".
        /// </summary>
        private static bool TryAddAttribute(
            XElement targetElement,
            XAttribute sourceAttribute)
        {
            var attribute = targetElement.Attribute(sourceAttribute.Name);

            if (attribute is null)
            {
                targetElement.Add(sourceAttribute);
                return true;
            }
            // We don't need to add the attribute, since we found a matching one. Whether they
            // agree with each other or not, we're just going to keep the one we have already.
            else if (attribute.Value.Equals(sourceAttribute.Value,StringComparison.Ordinal))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Element() finds only the first child with that name. Value compares the concatenated
        /// text of the two elements, not their structure or attributes, so two structured
        /// properties with the same text count as equal.
        /// </summary>
        private static bool TryAddElement(
            XElement targetElement,
            XElement sourceChildElement)
        {
            var element = targetElement.Element(sourceChildElement.Name);

            if (element is null)
            {
                targetElement.Add(sourceChildElement);
                return true;
            }
            // We don't need to add the element, since we found a matching one. Whether they
            // agree with each other or not, we're just going to keep the one we have already.
            else if (element.Value.Equals(sourceChildElement.Value,StringComparison.Ordinal))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes at most one marker per Description: the attribute form if present, otherwise the
        /// first child element with that name.
        /// </summary>
        private static bool TryRemoveHasExtendedXMPObject(
            XElement descriptionElement)
        {
            var attribute = descriptionElement.Attribute("{http://ns.adobe.com/xmp/note/}HasExtendedXMP");

            if (attribute is not null)
            {
                attribute.Remove();
                return true;
            }

            var element = descriptionElement.Element("{http://ns.adobe.com/xmp/note/}HasExtendedXMP");

            if (element is not null)
            {
                element.Remove();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Holds the header fields of one extended XMP segment and owns the pooled buffer with its
        /// payload. Disposing releases the buffer, after which Data returns null.
        /// </summary>
        private sealed class ExtendedXMPChunk
            : Disposable
        {
            private ArrayPoolBuffer<byte>? data;

            public ExtendedXMPChunk(
                string md5Guid,
                uint totalLength,
                uint chunkOffset,
                ArrayPoolBuffer<byte> data)
            {
                this.MD5Guid = md5Guid;
                this.TotalLength = totalLength;
                this.ChunkOffset = chunkOffset;
                this.data = data;
            }

            public string MD5Guid { get; }
            public uint TotalLength { get; }
            public uint ChunkOffset { get; }

            public ArrayPoolBuffer<byte> Data
            {
                get
                {
                    return this.data!;
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.data?.Dispose();
                    this.data = null;
                }

                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Returns null whenever a header field is missing or does not match. It throws
        /// ArgumentException only when md5Guid fails the length checks.
        /// </summary>
        private static ExtendedXMPChunk? TryGetExtendedXMPChunk(
            IMetadataReader reader,
            string md5Guid)
        {
            // http://ns.adobe.com/xmp/extension/ 00000000000000000000000000000000 603 0 |<?xpacket begin="...">...<?xpacket end="w"?>
            // Format is:
            // http://ns.adobe.com/xmp/extension/ [null byte] [32 bytes of ASCII chars: md5sum] [4 bytes: uint big endian: total size] [4 bytes: uint big endian: offset of this chunk] [rest: chunk data]
            // Chunks are at most 65400 bytes

            using var copyOfReader = reader.ToMetadataWriter();

            const int MaxExtendedXMPChunkBlockSize = 0xFFFF;
            
            if (md5Guid.Length != 32)
            {
                throw new ArgumentException("md5Guid must be exactly 32 chars in length");
            }

            var asciiBytes = Encoding.ASCII.GetBytes(md5Guid);

            if (asciiBytes.Length != md5Guid.Length)
            {
                throw new ArgumentException("md5Guid must be ASCII encoded (1 byte per char)");
            }

            using var readStream = new MemoryStream();
            // The reader copy is serialized in JPEG container form. The checks below read it in
            // order, starting at the segment's 0xFF 0xE1 marker.
            copyOfReader.SerializeContent(readStream, ContainerFormats.Jpeg);
            readStream.Position = 0;

            if (readStream.TryReadByte() != 0xFF)
            {
                return null;
            }

            if (readStream.TryReadByte() != 0xE1)
            {
                return null;
            }

            // The two-byte segment length only has to be present. Its value is unused, and the
            // payload size comes from the stream length instead.
            if (readStream.TryReadUInt16() == null)
            {
                return null;
            }

            if (!readStream.AreNextBytesEqualTo(extendedXmpChunkSignatureUtf8, caseInsensitiveComparer))
            {
                return null;
            }

            // ReadByte returns -1 at the end of the stream, so a truncated segment also fails
            // here.
            if (readStream.ReadByte() != 0)
            {
                return null;
            }

            // The MD5 text must equal the requested md5Guid, which rejects segments that belong to
            // another extended packet.
            if (!readStream.AreNextBytesEqualTo(asciiBytes, caseInsensitiveComparer))
            {
                return null;
            }

            uint? totalLength_nb = readStream.TryReadUInt32();

            if (totalLength_nb is null)
            {
                return null;
            }

            // The field is stored big-endian and is byte-reversed here. The bytes 00 00 02 5B give
            // 0x25B, that is 603.
            var totalLength = UInt32Util.ReverseEndianness(totalLength_nb.Value);

            uint? chunkOffset_nb = readStream.TryReadUInt32();

            if (chunkOffset_nb is null)
            {
                return null;
            }

            // Same conversion. The offset gives where this chunk's data sits within the full
            // extended packet of TotalLength bytes.
            var chunkOffset = UInt32Util.ReverseEndianness(chunkOffset_nb.Value);

            // Everything after the 79-byte header is chunk data: 2 marker, 2 length, 34 signature,
            // 1 NUL, 32 MD5, 4 total and 4 offset. That data may not exceed 0xFFFF bytes.
            var remainingSpan = readStream.Length - readStream.Position;

            if (remainingSpan > MaxExtendedXMPChunkBlockSize)
            {
                return null;
            }

            var dataLength = (int)remainingSpan;
            // The rented buffer passes to the returned chunk, which disposes it, so the caller
            // must dispose the chunk.
            var dataRead = ArrayUtil.Rent<byte>(dataLength);
            readStream.ReadExactly(dataRead.Array, 0, dataLength);

            return new ExtendedXMPChunk(
                md5Guid,
                totalLength,
                chunkOffset,
                dataRead);
        }
    }
}
