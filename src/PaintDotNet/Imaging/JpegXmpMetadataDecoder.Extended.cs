/*
 * Rebuilds the extended XMP packet that a JPEG spreads across several APP1 blocks. The
 * HasExtendedXMP value in the standard packet picks which chunks belong, and each chunk is copied
 * into one buffer at its offset. The MD5 of the joined bytes must match that value before the
 * UTF-8 text is parsed. The code reads the class's blockReader, which may be null, and disposes
 * every reader and chunk it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PaintDotNet.Imaging
{
    internal sealed partial class JpegXmpMetadataDecoder
    {
        /// <summary>
        /// The extended packet that the standard one names in xmpNote:HasExtendedXMP (the MD5 of the
        /// extended packet as 32 hex chars): its chunks are gathered from every APP1 block with that
        /// MD5, put together at their offsets, and parsed. Null when the standard packet names none,
        /// a chunk is missing or inconsistent, the MD5 does not match, or the XML does not parse.
        /// </summary>
        private XmpPacket? TryGetExtendedXmpPacket(IMetadataReader standardXmpReader)
        {
            if (this.blockReader is null)
            {
                return null;
            }

            XmpPacket? standardXmpPacket = XmpPacket.TryLoad(standardXmpReader);
            if (standardXmpPacket is null)
            {
                return null;
            }

            string? md5Guid = TryGetHasExtendedXmpGuid(standardXmpPacket.ToXDocument());
            // An MD5 written in hex is 16 bytes times 2 digits, so any value other than 32 hex
            // digits means no extended packet.
            if (md5Guid is null || md5Guid.Length != 32 || md5Guid.Any(c => !char.IsAsciiHexDigit(c)))
            {
                return null;
            }

            List<ExtendedXMPChunk> chunks = new List<ExtendedXMPChunk>();
            // If the text does not parse, or a slice or argument is invalid (for example, a span
            // start past the buffer), the result is null and no error reaches the caller.
            try
            {
                foreach (IMetadataReader reader in this.blockReader.EnumerateReaders())
                {
                    using (reader)
                    {
                        ExtendedXMPChunk? chunk = TryGetExtendedXMPChunk(reader, md5Guid);
                        if (chunk is not null)
                        {
                            chunks.Add(chunk);
                        }
                    }
                }

                if (chunks.Count == 0)
                {
                    return null;
                }

                // The first chunk's total length sets the buffer size, and every other chunk must
                // agree with it. For example, chunks of 65,000 and 10,000 bytes at offsets 0 and
                // 65,000 with a total of 75,000 fill the buffer exactly.
                uint totalLength = chunks[0].TotalLength;
                byte[] extendedData = new byte[totalLength];
                long filledLength = 0;
                foreach (ExtendedXMPChunk chunk in chunks)
                {
                    ReadOnlySpan<byte> chunkData = chunk.Data.AsSpan();
                    if (chunk.TotalLength != totalLength
                        || chunk.ChunkOffset + chunkData.Length > totalLength)
                    {
                        return null;
                    }

                    chunkData.CopyTo(extendedData.AsSpan(checked((int)chunk.ChunkOffset)));
                    filledLength += chunkData.Length;
                }

                // This counts bytes copied, not distinct positions, so overlapping chunks can pass
                // this check; the MD5 comparison below still requires the joined bytes to be
                // exact.
                if (filledLength < totalLength)
                {
                    return null;
                }

                // Convert.ToHexString returns uppercase, which is why the comparison with the
                // stored value ignores case.
                string actualMD5 = Convert.ToHexString(MD5.HashData(extendedData));
                if (!actualMD5.Equals(md5Guid, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                XDocument extendedXDocument = XDocument.Parse(Encoding.UTF8.GetString(extendedData), LoadOptions.PreserveWhitespace);
                return XmpPacket.Load(extendedXDocument);
            }
            catch (XmlException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
            finally
            {
                // Runs on every path, including the early returns, so every gathered chunk is
                // disposed whether or not a packet is built.
                foreach (ExtendedXMPChunk chunk in chunks)
                {
                    chunk.Dispose();
                }
            }
        }

        /// <summary>
        /// xmpNote:HasExtendedXMP, written as an attribute or an element of an rdf:Description.
        /// </summary>
        private static string? TryGetHasExtendedXmpGuid(XDocument standardXDocument)
        {
            // Returns the value from the first rdf:Description that carries the property, and
            // within one Description the attribute form wins over the element form. The value is
            // trimmed so that whitespace from pretty-printed XMP does not fail the 32-character
            // check.
            foreach (XElement description in standardXDocument.Descendants("{http://www.w3.org/1999/02/22-rdf-syntax-ns#}Description"))
            {
                XAttribute? attribute = description.Attribute("{http://ns.adobe.com/xmp/note/}HasExtendedXMP");
                if (attribute is not null)
                {
                    return attribute.Value.Trim();
                }

                XElement? element = description.Element("{http://ns.adobe.com/xmp/note/}HasExtendedXMP");
                if (element is not null)
                {
                    return element.Value.Trim();
                }
            }

            return null;
        }
    }
}
