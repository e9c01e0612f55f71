using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Windows;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
#nullable enable

namespace PaintDotNet.Data
{
    /// <summary>
    /// Writes XMP into JPEG APP1 segments. A packet whose segment would exceed 65535 bytes is split
    /// into a small standard stub plus extended segments linked by an MD5 digest.
    /// </summary>
    internal sealed partial class JpegXmpEncoder
        : XmpEncoder 
    {
        private IImagingComponentFactory? factory;

        public JpegXmpEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(
                target,
                frame0)
        {
            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }
        
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            base.Dispose(disposing);
        }

        // Each returned array is to be an APP1 JPEG segment, including the name/type "\xFF\xE1"
        // For the standard packet, there will only be, at most, one segment... but for the extended packet there can be many segments returned
        private IEnumerable<byte[]> CreateApp1XmpChunksForXmpPacket(XmpPacket xmpPacket)
        {
            // https://hub.packtpub.com/how-to-embed-adobe-xmp-metadata-into-a-jpeg-file-tutorial/

            using var bigBuffer = PooledNativeList<byte>.Get();

            // Cheat for our standard XMP packet: We'll make it be a padded XMP packet. Padding is just whitespace inside of the xml packet.
            var xmpPacketXml = xmpPacket.ToString();
            // These UTF-8 bytes are what the MD5 digest covers. The extended chunks carry the same
            // bytes, so a reader can check the digest against the reassembled data.
            byte[] xmpPacketXmlUtf8 = Encoding.UTF8.GetBytes(xmpPacketXml);

            string? hexMd5Hash = null;

            bigBuffer.Clear();
            WriteApp1ChunkForStandardXmpPacket(bigBuffer, xmpPacketXmlUtf8);

            // 65535 is the most a 16-bit segment length can express. The count includes the two
            // marker bytes.
            if (bigBuffer.Count <= 65535)
            {
                yield return bigBuffer.ToArray();
            }
            else
            {
                // Calculate a 16-byte (128-bit) MD5 digest for the XMP packet.
                var md5Hash = MD5.HashData(xmpPacketXmlUtf8);

                // Put it into a string of uppercase hex letters.
                hexMd5Hash = md5Hash.Select(static b => b.ToString("X2", CultureInfo.InvariantCulture)).Join(string.Empty);

                // Embed the standard XMP packet for now

                string xpacketBeginSegment =
                    "<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>" + Environment.NewLine +
                    "  <x:xmpmeta xmlns:x =\"adobe:ns:meta/\">" + Environment.NewLine +
                    "    <rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">" + Environment.NewLine +
                    "      <rdf:Description rdf:about=\"\" xmlns:xmpNote=\"http://ns.adobe.com/xmp/note/\" xmpNote:HasExtendedXMP=\"" + hexMd5Hash! + "\" />" + Environment.NewLine +
                    "    </rdf:RDF>" + Environment.NewLine +
                    "  </x:xmpmeta>";

                string xpacketEndSegment = Environment.NewLine +
                    "<?xpacket end=\"w\"?>";

                // Pads the stub to about 1024 UTF-8 bytes so it can be edited in place later. If
                // the header is already longer, the padding clamps to zero.
                int paddingBytesNeeded = 1024 - Encoding.UTF8.GetByteCount(xpacketBeginSegment) - Encoding.UTF8.GetByteCount(xpacketEndSegment);
                int maxPadding = Math.Max(0, paddingBytesNeeded);

                string xpacketWithMD5Body = xpacketBeginSegment + new string(' ', maxPadding) + xpacketEndSegment;

                bigBuffer.Clear();
                WriteApp1ChunkForStandardXmpPacket(bigBuffer, xpacketWithMD5Body);
                yield return bigBuffer.ToArray();

                // Embed each chunk of the extended XMP packet

                byte[] extendedXmpPacketXmlUtf8 = Encoding.UTF8.GetBytes(xmpPacketXml);

                // Each extended segment is: marker FFE1, 2 reserved length bytes, signature, NUL,
                // 32 hex digest characters, total length, this chunk's offset, then the payload.
                // That header is 4+34+1+32+8 = 79 bytes.
                byte[] extendedXmpPacketSignatureUtf8 = Encoding.ASCII.GetBytes("http://ns.adobe.com/xmp/extension/");
                byte[] md5HashTextUtf8 = Encoding.ASCII.GetBytes(hexMd5Hash!);
                // 79 header bytes plus a 65400-byte payload give 65479, which stays under the
                // 65535 segment limit.
                const int maxBytes = 65400; // We actually keep it under this, because otherwise we hit the limit ourselves

                // Example: a 150000-byte packet yields chunks at offsets 0, 65400 and 130800, of
                // sizes 65400, 65400 and 19200.
                for (int startOffset = 0; startOffset < extendedXmpPacketXmlUtf8.Length; startOffset += maxBytes)
                {
                    // The size of the chunk is the lesser of maxBytes, or whatever is remaining to fill up to maxBytes.
                    int chunkSize = Math.Min(extendedXmpPacketXmlUtf8.Length, startOffset + maxBytes) - startOffset;

                    bigBuffer.Clear();

                    bigBuffer.Add(0xFF);
                    bigBuffer.Add(0xE1);
                    // Length placeholder left as zero, as in the standard segment.
                    bigBuffer.Add(0x00);
                    bigBuffer.Add(0x00);
                    bigBuffer.AddRange(extendedXmpPacketSignatureUtf8);
                    bigBuffer.Add(0);
                    bigBuffer.AddRange(md5HashTextUtf8);
                    // Every chunk repeats the full packet length, which lets a reader size the
                    // buffer it reassembles into.
                    AddBytes(bigBuffer, UInt32Util.GetBytesBigEndian(checked((uint)extendedXmpPacketXmlUtf8.Length)));
                    AddBytes(bigBuffer, UInt32Util.GetBytesBigEndian(checked((uint)startOffset)));

                    var extendedXmpPacketXmlUtf8Span = extendedXmpPacketXmlUtf8.AsSpan().Slice(startOffset, chunkSize);
                    bigBuffer.AddRange(extendedXmpPacketXmlUtf8Span);

                    yield return bigBuffer.ToArray();
                }
            }
        }

        /// <summary>
        /// Convenience overload that UTF-8 encodes the XML first.
        /// </summary>
        private static void WriteApp1ChunkForStandardXmpPacket(
            ICollection<byte> output,
            string xmpPacketXml)
        {
            byte[] xmpPacketXmlUtf8 = Encoding.UTF8.GetBytes(xmpPacketXml);
            WriteApp1ChunkForStandardXmpPacket(output, xmpPacketXmlUtf8);
        }

        /// <summary>
        /// Appends marker FFE1, two zero length bytes, the NUL-terminated XMP namespace signature,
        /// then the packet bytes.
        /// </summary>
        private static void WriteApp1ChunkForStandardXmpPacket(
            ICollection<byte> output,
            byte[] xmpPacketXmlUtf8)
        {
            // https://hub.packtpub.com/how-to-embed-adobe-xmp-metadata-into-a-jpeg-file-tutorial/

            output.Add(0xFF);
            output.Add(0xE1);

            // Reserve 2 bytes for the length field.
            output.Add(0x00);
            output.Add(0x00);

            byte[] xmpTagUtf8 = Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/");
            output.AddRange(xmpTagUtf8);
            output.Add(0x00);

            output.AddRange(xmpPacketXmlUtf8);
        }

        // Writes the 4-byte sequence into the given collection, as big endian (byte order most significant first).
        private static void AddBytes(
            ICollection<byte> output,
            (byte msb, byte b1, byte b2, byte lsb) bytes)
        {
            output.Add(bytes.msb);
            output.Add(bytes.b1);
            output.Add(bytes.b2);
            output.Add(bytes.lsb);
        }
    }
}
