/*
 * Writes EXIF property items into the first frame of a PNG being encoded. Each item is first
 * routed by kind: ICC profiles and an Adobe RGB color-space value become frame color contexts, and
 * other items with a PNG text equivalent are also written as tEXt or iTXt chunks. Then the full
 * list is serialized into one eXIf chunk, added to the frame as a raw metadata block. Nothing is
 * written when the frame has no metadata. Non-critical exceptions from the color and text steps
 * are swallowed, so the eXIf chunk is still attempted.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO.Hashing;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;

namespace PaintDotNet.Data
{
    internal sealed class PngExifEncoder
        : Disposable,
          IExifEncoder
    {
        private IBitmapEncoder target;
        private IBitmapFrameEncode frame0;
        private IImagingComponentFactory factory;

        public PngExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            this.target = target.CreateRef();

            // NOTE: We can't delay our access of frame0 because it owns the
            //       IMetadataBlockWriter that we need.

            this.frame0 = frame0.CreateRef();

            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.target, disposing);
            DisposableUtil.Free(ref this.frame0, disposing);
            DisposableUtil.Free(ref this.factory, disposing);

            base.Dispose(disposing);
        }

        public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
            if (this.frame0.Metadata is null)
            {
                return;
            }

            // Collects color contexts so they can be set on the frame in one SetColorContexts call
            // and then freed.
            var frameColorContexts = new List<IColorContext>();

            foreach (var propertyItem in propertyItems)
            {
                if (propertyItem is not null)
                {
                    // The converted context is disposed at the end of each iteration, so a profile
                    // that is kept is added through CreateRef so it outlives that disposal.
                    using var colorPropertyContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

                    if (colorPropertyContext is not null &&
                        colorPropertyContext.Type == ColorContextType.Profile)
                    {
                        frameColorContexts.Add(colorPropertyContext.CreateRef());
                    }
                    else if (colorPropertyContext is not null &&
                        colorPropertyContext.Type == ColorContextType.ExifColorSpace &&
                        colorPropertyContext.ExifColorSpace == ExifColorSpace.AdobeRGB)
                    {
                        try
                        {
                            // An Adobe RGB value given only as an EXIF color space is turned into
                            // an ICC profile context. If that conversion throws a non-critical
                            // exception, no color context is added, but the item is still written
                            // in the eXIf chunk below.
                            var adobeRgbProfileColorContext = colorPropertyContext.AsOrToProfile();
                            frameColorContexts.Add(adobeRgbProfileColorContext);
                        }
                        catch (Exception ex)
                        {
                            if (ex.IsCriticalException())
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        // The result is ignored: an item with no text-chunk mapping, or one that
                        // fails to write, is still stored in the eXIf chunk.
                        TryCommitAsNativePngMetadata(propertyItem);
                    }
                }
            }

            if (frameColorContexts.Count >= 1)
            {
                try
                {
                    this.frame0.SetColorContexts(frameColorContexts);
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }
                }
                finally
                {
                    // Runs whether or not SetColorContexts succeeds, releasing the references
                    // collected above.
                    DisposableUtil.FreeContents(frameColorContexts);
                }
            }

            if (propertyItems.Count > 0)
            {
                using var blockWriter = this.frame0.CreateRef<IMetadataBlockWriter>();

                // A writer of unknown format, keyed by empty values, holds the prebuilt eXIf chunk
                // bytes as a single blob value.
                var writer = this.factory.CreateMetadataWriter(MetadataFormats.Unknown, VendorIDs.MicrosoftBuiltIn);
                var blob = new VariantBlob(CreatePngExifChunk(propertyItems));
                writer.SetValue(VariantEmpty.Instance, VariantEmpty.Instance, blob);
                blockWriter.AddWriter(writer);
            }
        }

        /// <summary>
        /// Writes an item as a PNG text chunk only when its path is in PngExifMetadataMapping and
        /// its value decodes to a variant. Returns true when a chunk was added.
        /// </summary>
        private bool TryCommitAsNativePngMetadata(ExifPropertyItem propertyItem)
        {
            var frame = this.frame0;

            if (frame.Metadata is null)
            {
                return false;
            }

            if (PngExifMetadataMapping.TryGetPngTextChunkKeywordName(propertyItem.Path, out var keyword) &&
                ExifConverter.TryDecodeToVariant(propertyItem.Value, out var variant) &&
                TryAddTextChunk(this.factory, frame, keyword, variant))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// tEXt is tried first, and iTXt is the fallback when the keyword or text breaks the tEXt
        /// Latin-1 rules. For example, a Comment containing Japanese text goes to iTXt.
        /// </summary>
        private static bool TryAddTextChunk(IImagingComponentFactory factory, IBitmapFrameEncode frame, string keyword, object textObj)
        {
            if (TryAddTextChunk_tEXt(factory, frame, keyword, textObj))
            {
                return true;
            }

            if (TryAddTextChunk_iTXt(factory, frame, keyword, textObj))
            {
                return true;
            }

            return false;
        }

        private static bool TryAddTextChunk_tEXt(IImagingComponentFactory factory, IBitmapFrameEncode frame, string keyword, object textObj)
        {
            // Rejects empty keywords, non-Latin-1 characters, and leading, trailing or doubled
            // spaces.
            if (!PngMetadataHelpers.CanUseKeywordForChunk_tEXt(keyword.AsSpan()))
            {
                return false;
            }

            if (!VariantHelpers.TryGetAsCharSpan(textObj, out var text))
            {
                return false;
            }

            if (!PngMetadataHelpers.IsLatin1Text(text))
            {
                return false;
            }

            if (!VariantHelpers.TryAsOrToCharArray(textObj, out var textArray))
            {
                return false;
            }

            try
            {
                using var blockWriter = frame.CreateRef<IMetadataBlockWriter>();

                using var writer = factory.CreateMetadataWriter(MetadataFormats.Chunk_tEXt, VendorIDs.MicrosoftBuiltIn);
                // In the tEXt writer the keyword itself is the key and the text is the value,
                // while the iTXt writer below uses named Keyword and TextEntry fields.
                writer.SetValue(null, keyword, textArray);
                blockWriter.AddWriter(writer);
                return true;
            }
            catch (Exception ex)
            {
                // Non-critical failures return false, so TryAddTextChunk falls back to iTXt.
                if (ex.IsCriticalException())
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        private static bool TryAddTextChunk_iTXt(IImagingComponentFactory factory, IBitmapFrameEncode frame, string keyword, object textObj)
        {
            // Apart from failing this string conversion, only an exception from the writer makes
            // this method return false.
            if (!VariantHelpers.TryAsOrToString(textObj, out var textString))
            {
                return false;
            }

            try
            {
                using var blockWriter = frame.CreateRef<IMetadataBlockWriter>();

                using var writer = factory.CreateMetadataWriter(MetadataFormats.Chunk_iTXt, VendorIDs.MicrosoftBuiltIn);
                writer.SetValue(null, "Keyword", keyword.ToCharArray());
                writer.SetValue(null, "TextEntry", textString);
                blockWriter.AddWriter(writer);
                return true;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds a complete PNG chunk: a 4-byte big-endian length, "eXIf", the EXIF blob, then the
        /// CRC. For a 100-byte blob, the array is 112 bytes, the length field holds 100, and the
        /// CRC covers bytes 4 through 107.
        /// </summary>
        private static byte[] CreatePngExifChunk(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
            var encoder = new ExifBlobEncoder(propertyItems);

            ReadOnlySpan<byte> exifBlobSpan = encoder.Encode();
            var exifChunkSpan = new byte[checked(8 + exifBlobSpan.Length + 4)];

            ReadOnlySpan<byte> chunkId = "eXIf"u8;
            Span<byte> tempSpan = exifChunkSpan;

            BinaryPrimitives.WriteUInt32BigEndian(tempSpan, (uint)exifBlobSpan.Length);

            chunkId.CopyTo(tempSpan.Slice(4));
            exifBlobSpan.CopyTo(tempSpan.Slice(8));

            // Crc32.Hash returns the CRC's bytes in little-endian order, so reading them back
            // little-endian recovers the number, which PNG stores big-endian. The CRC covers the
            // chunk type and data but not the length.
            uint crc = BinaryPrimitives.ReadUInt32LittleEndian(
                Crc32.Hash(
                    tempSpan.Slice(4, 4 + exifBlobSpan.Length)
                )
            );

            BinaryPrimitives.WriteUInt32BigEndian(tempSpan.Slice(8 + exifBlobSpan.Length), crc);

            return exifChunkSpan;
        }
    }
}
