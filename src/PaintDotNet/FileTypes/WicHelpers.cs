/*
 * Connects paint.net's file types to the imaging factory: it looks up load and save extensions for
 * a container format, loads the first frame of an image into a one-layer document with its
 * metadata and resolution, and saves a bitmap with its metadata through WicEncoder. Load may hand
 * the stream, rewound, to a non-WIC loader instead. Save registers three error handlers that turn
 * specific encode failures into retries: one frees memory and retries the same parameters up to
 * three times in a row, one drops the largest EXIF item, and one switches to writing the source
 * all at once.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.IndirectUI;
using PaintDotNet.Rendering;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;

namespace PaintDotNet.FileTypes;

internal static partial class WicHelpers
{
    public static IReadOnlyList<string> GetLoadExtensions(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = default)
    {
        using var decoderInfo = ImagingFactory.Instance.CreateDecoderInfo(in containerFormat, in preferredVendor);
        return decoderInfo.FileExtensions;
    }

    public static IReadOnlyList<string> GetSaveExtensions(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = default)
    {
        using var encoderInfo = ImagingFactory.Instance.CreateEncoderInfo(in containerFormat, preferredVendor);
        return encoderInfo.FileExtensions;
    }

    public static IFileTypeDocument Load(
        IFileTypeDocumentFactory factory,
        Stream input,
        in ContainerFormat? forcedContainerFormat,
        in VendorID? preferredVendor,
        IFileTypePropertyBag metadataForSaveOptions,
        IMetadataTranscoder? metadataTranscoder = null)
    {
        Validate.IsNotNull(input);

        // Recorded so the stream can be rewound for a non-WIC loader, which must start reading
        // where the decoder started.
        long startPosition = input.Position;

        using (var decoder = ImagingFactory.Instance.CreateDecoder(input, BitmapDecodeOptions.None, in forcedContainerFormat, in preferredVendor))
        {
            // The non-WIC check runs only when the format was detected; a caller that forces a
            // container format always stays on the WIC path.
            if (forcedContainerFormat == null)
            {
                using (var nonWicFileType = TryGetNonWicFileType(decoder))
                {
                    if (nonWicFileType is not null)
                    {
                        // The decoder is disposed before the other loader reads the same stream.
                        decoder.Dispose();
                        input.Position = startPosition;
                        using var loader = nonWicFileType.CreateLoader();
                        return loader.Load(input);
                    }
                }
            }

            // Without a caller-supplied transcoder, one matching the detected container format is
            // created.
            metadataTranscoder ??= MetadataTranscoder.Create(decoder.ContainerFormat);
            var documentMetadata = factory.CreateDocumentMetadata();

            try
            {
                HdrCicpMetadata hdrCicpMetadata = default;
                // Metadata is gathered from the decoder and from a raw read of the input, then
                // combined; when the combination is null nothing is copied and hdrCicpMetadata
                // keeps its default.
                using (var decoderMetadataToDecode = metadataTranscoder.TryCreateMetadataDecoder(decoder))
                using (var rawMetadataDecoder = metadataTranscoder.TryCreateRawMetadataDecoder(input))
                using (var metadataToDecode = decoderMetadataToDecode.CombineWith(rawMetadataDecoder))
                {
                    if (metadataToDecode != null)
                    {
                        documentMetadata.CopyFrom(metadataToDecode);

                        metadataToDecode.TryGetHdrCicpMetadata(out hdrCicpMetadata);
                    }
                }

                // Only the first frame becomes the document; any further frames are ignored.
                var firstFrame = decoder.Frames[0];

                // The metadata handed back through the out parameter is owned here, hence the
                // extra using scope that follows.
                using var finalSource = CreateFinalSource(
                    firstFrame,
                    factory.SupportedPixelFormats,
                    documentMetadata,
                    hdrCicpMetadata,
                    out var finalSourceMetadata);
                using var finalSourceMetadataScope = finalSourceMetadata;

                var document = factory.CreateDocument(finalSource.Size, finalSource.PixelFormat);
                document.Metadata.ReplaceFrom(finalSourceMetadata);

                var dpi = firstFrame.Resolution;
                // Resolution is applied only when both axes are positive; a frame reporting 72 by
                // 0 keeps the document's default resolution.
                if (dpi.X > 0 && dpi.Y > 0)
                {
                    document.Resolution = new Resolution(dpi, MeasurementUnit.Inch);
                }

                using var bitmapLayer = document.CreateBitmapLayer();

                using var bitmap = bitmapLayer.GetBitmap();
                // Pixels are written into the layer's bitmap before the layer joins the document.
                bitmap.WriteSource(finalSource);
                document.Layers.Add(bitmapLayer);

                return document;
            }
            finally
            {
                // Runs on success and on failure alike; the document's metadata was filled from
                // finalSourceMetadata, not from this object.
                documentMetadata?.Dispose();
            }
        }
    }

    private static void ApplyHdrDocumentMetadata(
        IFileTypeHdrMetadata target,
        HdrCicpMetadata hdrCicpMetadata)
    {
        float? contentMaxLuminanceNits = hdrCicpMetadata.ContentLightLevel?.MaxContentLightLevelNits;
        float? masteringMaxLuminanceNits = hdrCicpMetadata.MasteringDisplayColorVolume?.MaxLuminanceNits;

        bool isHlgHdr = hdrCicpMetadata.ColorSpace is { TransferCharacteristics: CicpTransferCharacteristics.TRC_ARIB_STD_B67 };

        // Peak luminance is chosen in priority order: content light level, then the mastering
        // display peak, then 1000 nits for HLG, otherwise null. A zero or null value counts as
        // absent, because a lifted comparison with null is false; a content level of 0 with a
        // mastering peak of 4000 gives 4000.
        float? contentMaxLum;

        if (contentMaxLuminanceNits > 0f)
        {
            contentMaxLum = contentMaxLuminanceNits;
        }
        else if (masteringMaxLuminanceNits > 0f)
        {
            contentMaxLum = masteringMaxLuminanceNits;
        }
        else if (isHlgHdr)
        {
            // HLG (ARIB STD-B67) -> sensible default (BT.2100)
            contentMaxLum = 1000f;
        }
        else
        {
            contentMaxLum = null;
        }

        // Both values are set through one transaction, disposed as the method returns.
        using var transaction = target.CreateTransaction();

        transaction.IsHdrDocument = true;
        transaction.ContentMaxLuminanceNits = contentMaxLum;
    }

    public static void Save(
        IBitmapSource<ColorBgra32> sourceBgra32,
        Vector2Double dpi,
        Metadata metadata,
        Stream output,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor,
        IMetadataTranscoder? metadataTranscoder,
        IEnumerable<KeyValuePair<PropertyBagKey, object?>>? encoderOptions,
        SavableBitDepths bitDepth,
        PaletteTable? paletteForIndexed,
        int ditherLevelForIndexed,
        ProgressEventHandler? progressCallback,
        object? progressCallbackSender)
    {
        // Splits the document metadata into EXIF, IPTC, XMP and user key/value items; the user
        // values are turned into an array before being forwarded, with the bit depth, palette and
        // dither settings, to the fuller Save overload.
        var exifPropertyItems = metadata.GetExifPropertyItems();
        var iptcPropertyItems = metadata.GetIptcPropertyItems();
        var xmpPacket = metadata.TryGetXmpPacket();
        var customPropertyItems = metadata.GetUserValues().Select(
           kvp => new CustomPropertyItem(kvp.Key, kvp.Value)).ToArray();

        Save(
            sourceBgra32,
            dpi,
            exifPropertyItems,
            iptcPropertyItems,
            xmpPacket,
            customPropertyItems,
            output,
            in containerFormat,
            in preferredVendor,
            metadataTranscoder,
            encoderOptions,
            bitDepth,
            paletteForIndexed,
            ditherLevelForIndexed,
            progressCallback,
            progressCallbackSender);
    }

    public static void Save(
        IBitmapSource source,
        Vector2Double dpi,
        IEnumerable<ExifPropertyItem> exifPropertyItems,
        IEnumerable<IptcPropertyItem> iptcPropertyItems,
        XmpPacket? xmpPacket,
        IEnumerable<CustomPropertyItem>? customPropertyItems,
        Stream output,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor,
        IMetadataTranscoder? metadataTranscoder,
        IEnumerable<KeyValuePair<PropertyBagKey, object?>>? encoderOptions,
        ProgressEventHandler? progressCallback,
        object? progressCallbackSender)
    {
        // Parameters are frozen before the encoder is built, so handlers that need changes clone
        // them and pass the clone to Retry.
        var encodeParameters =
           new WicEncodeParameters()
            .SetSource(source)
            .SetDpi(dpi)
            .SetExifPropertyItems(exifPropertyItems)
            .SetIptcPropertyItems(iptcPropertyItems)
            .SetXmpPacket(xmpPacket)
            .SetCustomPropertyItems(customPropertyItems)
            .SetOutput(output)
            .SetContainerFormat(in containerFormat)
            .SetPreferredVendor(in preferredVendor)
            .SetEncoderOptions(encoderOptions)
            .SetMetadataTranscoder(metadataTranscoder)
            .SetProgressCallback(progressCallback)
            .SetProgressCallbackSender(progressCallbackSender)
            .EnsureFrozen();

        WicEncoder encoder = new WicEncoder(encodeParameters);
        // Order matters in the OnError pass, since the first handler to set Handled stops it; each
        // handler here ignores failures it doesn't recognise.
        encoder.AddErrorHandler(new OutOfMemoryErrorHandler());
        encoder.AddErrorHandler(new TooMuchMetadataErrorHandler());
        encoder.AddErrorHandler(new SourceRectDoesNotMatchDimensionsErrorHandler());
        encoder.Encode();
    }

    private sealed class OutOfMemoryErrorHandler
        : WicEncoderErrorHandler
    {
        public OutOfMemoryErrorHandler()
            : base()
        {
        }

        private const int maxOutOfMemorySpreeCount = 3;
        /// <summary>
        /// Counts consecutive out-of-memory failures, so the fourth in a row aborts. It is reset in
        /// the preview pass by any other kind of failure, which this handler sees even when another
        /// handler then claims the error.
        /// </summary>
        private int outOfMemorySpreeCount = 0;

        public override void OnPreviewError(WicEncoder encoder, WicEncoderErrorEventArgs e)
        {
            if (!IsOutOfMemoryException(e.Exception))
            {
                outOfMemorySpreeCount = 0;
            }

            base.OnPreviewError(encoder, e);
        }

        public override void OnError(WicEncoder sender, WicEncoderErrorEventArgs e)
        {
            if (IsOutOfMemoryException(e.Exception))
            {
                ++outOfMemorySpreeCount;

                if (outOfMemorySpreeCount > maxOutOfMemorySpreeCount)
                {
                    e.Abort();
                }
                else
                {
                    // Asks for an aggressive cleanup and waits for it to finish, so the retry with
                    // unchanged parameters starts after memory has been freed.
                    Runtime.CleanupManager.RequestCleanup(Runtime.CleanupMode.Aggressive);
                    Runtime.CleanupManager.WaitForPendingCleanup();
                    e.Retry(e.Parameters);
                }
            }

            base.OnError(sender, e);
        }

        /// <summary>
        /// Searches the exception, the contents of any AggregateException and the InnerException
        /// chain, so an out-of-memory error wrapped in a WicEncodeException still counts.
        /// </summary>
        private static bool IsOutOfMemoryException(Exception ex)
        {
            if (ex is OutOfMemoryException)
            {
                return true;
            }
            else if (ex is AggregateException aggEx && aggEx.HasAny<OutOfMemoryException>())
            {
                return true;
            }
            else if (ex.InnerException is not null)
            {
                return IsOutOfMemoryException(ex.InnerException);
            }
            else
            {
                return false;
            }
        }
    }

    private sealed class TooMuchMetadataErrorHandler
        : WicEncoderErrorHandler
    {
        public TooMuchMetadataErrorHandler()
            : base()
        {
        }

        public override void OnError(WicEncoder sender, WicEncoderErrorEventArgs e)
        {
            // Only a TooMuchMetadataException raised while writing the frame source is handled;
            // anything else is left to the other handlers.
            if (e.Exception is not WicEncodeException wicEncodeException)
            {
                return;
            }

            if (wicEncodeException.Location != WicEncodeLocation.FrameWriteSource)
            {
                return;
            }

            if (wicEncodeException.InnerException is not TooMuchMetadataException)
            {
                return;
            }

            var exifPropertyItems = e.Parameters.ExifPropertyItems;

            // With no EXIF items there is nothing left to drop, so the encode is aborted; Abort
            // always throws, and the following throw only satisfies flow analysis.
            if (exifPropertyItems is null || exifPropertyItems.Count == 0)
            {
                e.Abort();
                throw new UnreachableException();
            }
            else
            {
                // Scans for the item with the most data bytes, keeping the earlier index on ties;
                // for sizes 10, 50, 50 and 20, index 1 is removed.
                int largestIndex = 0;
                for (int i = 1; i < exifPropertyItems.Count; ++i)
                {
                    if (exifPropertyItems[i].Value.Data.Count > exifPropertyItems[largestIndex].Value.Data.Count)
                    {
                        largestIndex = i;
                    }
                }

                // A new list is built so the frozen parameters' collection stays untouched; each
                // further retry removes one more item.
                List<ExifPropertyItem> newExifPropertyItems = new List<ExifPropertyItem>(exifPropertyItems);
                newExifPropertyItems.RemoveAt(largestIndex);

                var newParameters = e.Parameters.Clone().SetExifPropertyItems(newExifPropertyItems);
                e.Retry(newParameters);
            }
        }
    }

    private sealed class SourceRectDoesNotMatchDimensionsErrorHandler
        : WicEncoderErrorHandler
    {
        public SourceRectDoesNotMatchDimensionsErrorHandler()
        {
        }

        public override void OnError(WicEncoder sender, WicEncoderErrorEventArgs e)
        {
            if (e.Exception is not WicEncodeException wicEncodeException)
            {
                return;
            }

            if (wicEncodeException.Location != WicEncodeLocation.FrameWriteSource)
            {
                return;
            }

            if (wicEncodeException.InnerException is not SourceRectDoesNotMatchDimensionsException)
            {
                return;
            }

            // A mismatch that already happened in AllAtOnce mode cannot be fixed by switching
            // modes, so the encode is aborted; Abort throws, so the retry below runs only for
            // other modes.
            if (e.Parameters.WriteSourceMode == WriteSourceMode.AllAtOnce)
            {
                e.Abort();
            }

            var newParameters = e.Parameters.Clone().SetWriteSourceMode(WriteSourceMode.AllAtOnce);
            e.Retry(newParameters);
        }
    }
}
