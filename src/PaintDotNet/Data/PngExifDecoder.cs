/*
 * Reads EXIF-style property items from the first frame of a PNG. It yields, in order, the items
 * decoded from an eXIf chunk, then items mapped from tEXt and iTXt text chunks whose keywords have
 * an EXIF equivalent, then items derived from the frame's color contexts. The eXIf chunk is found
 * by serializing each metadata block reader and checking its chunk header, and text chunks are
 * found by query path or by named fields on PNG-container readers. Non-critical failures while
 * reading color contexts are swallowed, so the items already yielded are kept.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class PngExifDecoder
        : ExifDecoder
    {
        private IImagingComponentFactory factory;

        public PngExifDecoder(IBitmapDecoder source)
            : base(source)
        {
            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            base.Dispose(disposing);
        }

        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
            // Only frame 0 is read; a decoder with no frames yields nothing.
            if (this.Source.Frames.Count >= 1)
            {
                if (this.Source.Frames[0].Metadata is null)
                {
                    yield break;
                }

                var frame0 = this.Source.Frames[0];

                if (frame0.Metadata is not null)
                {
                    // Decoded EXIF items pass through ShouldIncludeExifPropertyItem before being
                    // yielded.
                    if (TryGetExifData(frame0, out var exif))
                    {
                        foreach (var propertyItem in ExifBlobDecoder.Decode(exif))
                        {
                            if (ShouldIncludeExifPropertyItem(propertyItem))
                            {
                                yield return propertyItem;
                            }
                        }
                    }

                    foreach (var keyword__value in EnumerateTextChunks(frame0))
                    {
                        var keyword = keyword__value.keyword;
                        var valueObj = keyword__value.valueObj;

                        // A chunk with this keyword carries the XMP packet, which is skipped here
                        // rather than mapped to EXIF.
                        if (keyword.Equals(@"XML:com.adobe.xmp", StringComparison.OrdinalIgnoreCase))
                        {
                            // handled elsewhere
                            continue;
                        }

                        // Only keywords in PngExifMetadataMapping are kept, matched
                        // case-insensitively. For example, a tEXt chunk named Title becomes an
                        // ImageDescription item with its text encoded as UTF-8. Unknown keywords
                        // are skipped.
                        if (PngExifMetadataMapping.TryGetExifPropertyKey(keyword, out var path) &&
                            VariantHelpers.TryGetAsString(valueObj, out var text))
                        {
                            ExifValue value = ExifConverter.EncodeUtf8(text);
                            var propertyItem = new ExifPropertyItem(path, value);
                            yield return propertyItem;
                        }
                    }
                }

                IReadOnlyList<IColorContext> icc;

                // Any non-critical exception from ColorContexts is treated as an empty list, so
                // the EXIF and text items already yielded still stand.
                try
                {
                    icc = frame0.ColorContexts;
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }
                    else
                    {
                        icc = [];
                    }
                }

                if (icc.Any())
                {
                    foreach (var propertyItem in ColorContextUtil.ConvertToExifPropertyItems(icc))
                    {
                        yield return propertyItem;
                    }
                }
            }
        }

        /// <summary>
        /// Yields (keyword, text) pairs from PNG-container readers in two passes: first tEXt
        /// entries exposed as "/{str=keyword}" queries, then iTXt readers that expose Keyword and
        /// TextEntry by name.
        /// </summary>
        private static IEnumerable<(string keyword, object valueObj)> EnumerateTextChunks(IBitmapFrameDecode frame)
        {
            if (frame.Metadata is null)
            {
                yield break;
            }

            // We'll query for all available tEXt and international tEXt chunks by query - we will see the relative "path" for the corresponding tEXt chunk
            // There is no API I could find for enumerating chunks...

            // ====================
            // Handle tEXt chunks
            // Chunks look something like this:
            // /{str={text}}/tEXtentry/{str=exif:UserComment}
            // /{str={text}}/tEXtentry/Language (not needed)
            // /{str={text}}/tEXtentry/Keyword
            // /{str={text}}/tEXtentry/TextEntry

            foreach (var reader in frame.Metadata.FindReaders(r => r.Container == ContainerFormats.Png))
            {
                foreach (var kvp in reader.GetEntries())
                {
                    string query = kvp.Key;
                    object valueObj = kvp.Value;

                    // example: query = "/{str={text}}" and valueObj = "the title"

                    if (query.StartsWith(@"/{str=") && query.EndsWith("}"))
                    {
                        // Strips the 6-character "/{str=" prefix and the closing brace:
                        // "/{str=Title}" has length 12, so Substring(6, 5) gives "Title".
                        var keyword = query.Substring(6, query.Length - 7);

                        if (VariantHelpers.TryGetAsString(valueObj, out var text))
                        {
                            yield return (keyword, text);
                        }
                    }
                }
            }

            // ====================
            // Handle iTXt chunks
            // Chunks look something like this:
            // /iTXtentry/{uint=0}/Language (not needed)
            // /iTXtentry/{uint=0}/Translation (not needed)
            // /iTXtentry/{uint=0}/Keyword
            // /iTXtentry/{uint=0}/CompressionFlag (not needed)
            // /iTXtentry/{uint=0}/CompressionMethod (not needed)
            // /iTXtentry/{uint=0}/TextEntry

            foreach (var reader in frame.Metadata.FindReaders(r => r.Container == ContainerFormats.Png))
            {
                // Only keywords that begin with "/" are taken, and the slash is removed before
                // yielding, so "/Title" becomes "Title".
                if (reader.TryGetMetadataByName("Keyword", out var keywordObj) &&
                    VariantHelpers.TryGetAsString(keywordObj, out var keyword) &&
                    keyword.StartsWith(@"/"))
                {
                    if (reader.TryGetMetadataByName("TextEntry", out var textEntryObj) &&
                        VariantHelpers.TryGetAsString(textEntryObj, out var textEntry))
                    {
                        var finalKeyword = keyword.Substring(1);
                        yield return (finalKeyword, textEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the frame's metadata block readers and returns the first one whose serialized form
        /// is an eXIf chunk. Returns false when the frame has no block reader or none matches.
        /// </summary>
        private static bool TryGetExifData(IBitmapFrameDecode frame, [NotNullWhen(true)] out Stream? exifData)
        {
            using (IMetadataBlockReader? mbr = frame.TryCreateRef<IMetadataBlockReader>())
            {
                if (mbr is not null)
                {
                    foreach (var reader in mbr.EnumerateReaders())
                    {
                        exifData = TryGetExifData(reader);
                        if (exifData is not null)
                        {
                            return true;
                        }
                    }
                }

                exifData = null;
                return false;
            }
        }

        private static Stream? TryGetExifData(IMetadataWriter writer)
        {
            byte[] reuseMemoryStreamBuffer;
            int reuseMemoryStreamBufferLength;

            using (var ms = new MemoryStream())
            {
                var format = ContainerFormats.Png;
                // The reader's content is serialized in the PNG container format so that its chunk
                // header can be checked below.
                writer.SerializeContent(ms, ref format);

                // GetBuffer returns the stream's backing array without copying. That array can be
                // longer than the data, so the real length comes from ms.Length, and the array
                // stays usable after the stream is disposed.
                reuseMemoryStreamBuffer = ms.GetBuffer();
                reuseMemoryStreamBufferLength = checked((int)ms.Length);
            }

            // Parse the eXIf chunk, which is:
            // length (4 bytes, Big Endian)
            // chunkID (4 bytes, 'e','X','I','f')
            // data (length bytes)
            // chunkCRC (4 bytes)

            if (reuseMemoryStreamBufferLength > 8)
            {
                ReadOnlySpan<byte> tempSpan = reuseMemoryStreamBuffer.AsSpan(0, reuseMemoryStreamBufferLength);

                var chunkLength = checked((int)BinaryPrimitives.ReadUInt32BigEndian(tempSpan));
                var chunkId = tempSpan.Slice(4, 4);

                if (chunkId.SequenceEqual("eXIf"u8))
                {
                    // The returned stream reads the EXIF payload in place, skipping the 4-byte
                    // length and 4-byte ID and leaving out the trailing CRC. For example, a chunk
                    // whose length field holds 100 gives bytes 8 through 107.
                    return new MemoryStream(reuseMemoryStreamBuffer, 8, chunkLength);
                }
            }

            return null;
        }
    }
}
