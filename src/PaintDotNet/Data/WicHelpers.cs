/*
 * Provides file-extension lookups for image formats, tile ordering for transformed copies, and
 * Save entry points. Save builds frozen encode parameters and runs a WicEncoder with three
 * recovery handlers. Out-of-memory failures trigger a cleanup and a retry with the same
 * parameters, up to three times in a row. Too much metadata drops the largest EXIF item and
 * retries. A source-rectangle mismatch retries with the whole source written at once.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.FileTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace PaintDotNet.Data
{
    internal static partial class WicHelpers
    {
        /// <summary>
        /// Asks the imaging factory for decoder info for the format, optionally preferring a
        /// vendor, and returns its file extensions.
        /// </summary>
        public static IReadOnlyList<string> GetLoadExtensions(
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            using IBitmapDecoderInfo? info = ImagingFactory.Instance.CreateDecoderInfo(containerFormat, preferredVendor);
            return info.FileExtensions;
        }

        /// <summary>
        /// Same lookup as GetLoadExtensions, but for the encoder side.
        /// </summary>
        public static IReadOnlyList<string> GetSaveExtensions(
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            using IBitmapEncoderInfo? info = ImagingFactory.Instance.CreateEncoderInfo(containerFormat, preferredVendor);
            return info.FileExtensions;
        }

        /// <summary>
        /// Splits the rectangle of the rotated size into slices and orders them for the transform.
        /// Rotate0 or FlipHorizontal gives horizontal slices, and Rotate180 or FlipVertical gives
        /// them reversed. Rotate270, or Rotate90 with FlipHorizontal, gives vertical slices, and
        /// Rotate90, or Rotate270 with FlipHorizontal, gives them reversed. Any other value falls
        /// back to horizontal slices.
        /// </summary>
        private static IEnumerable<RectInt32> EnumerateCopyRects(
            SizeInt32 rotatedSize,
            BitmapTransformOptions txOptions,
            int tileEdgeLog2)
        {
            RectInt32 rotatedRect = new RectInt32(Point2Int32.Zero, rotatedSize);

            return txOptions switch
            {
                BitmapTransformOptions.Rotate0 or BitmapTransformOptions.FlipHorizontal => rotatedRect.GetHorizontalSlices(tileEdgeLog2),
                BitmapTransformOptions.Rotate180 or BitmapTransformOptions.FlipVertical => rotatedRect.GetHorizontalSlices(tileEdgeLog2).Reverse(),
                BitmapTransformOptions.Rotate270 or (BitmapTransformOptions.Rotate90 | BitmapTransformOptions.FlipHorizontal) => rotatedRect.GetVerticalSlices(tileEdgeLog2),
                BitmapTransformOptions.Rotate90 or (BitmapTransformOptions.Rotate270 | BitmapTransformOptions.FlipHorizontal) => rotatedRect.GetVerticalSlices(tileEdgeLog2).Reverse(),
                _ => rotatedRect.GetHorizontalSlices(tileEdgeLog2),
            };
        }

        /// <summary>
        /// Convenience overload: saves a BGRA32 source at 96 DPI with empty metadata, using
        /// whatever transcoder TryCreateMetadataTranscoder returns for the format. The remaining
        /// options are null or zero.
        /// </summary>
        public static void Save(
            IBitmapSource<ColorBgra32> sourceBgra32,
            Stream output,
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor)
        {
            var metadataTranscoder = WicHelpers.TryCreateMetadataTranscoder(containerFormat);

            Save(
                sourceBgra32,
                new Vector2Double(96.0, 96.0),
                new Metadata(),
                output,
                containerFormat,
                preferredVendor,
                metadataTranscoder,
                null,
                SavableBitDepths.Bgra32,
                null,
                0,
                null,
                null);
        }

        public static void Save(
            IBitmapSource source,
            Vector2Double dpi,
            IEnumerable<ExifPropertyItem>? exifPropertyItems,
            IEnumerable<IptcPropertyItem>? iptcPropertyItems,
            XmpPacket? xmpPacket,
            Stream output,
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor,
            IMetadataTranscoder? metadataTranscoder,
            IEnumerable<KeyValuePair<PropertyBagKey, object?>>? encoderOptions,
            ProgressEventHandler? progressCallback,
            object? progressCallbackSender)
        {
            // Parameters not set here keep their defaults, including WriteSourceMode. The
            // source-rectangle handler switches that mode to AllAtOnce when it retries.
            WicEncodeParameters wep = new WicEncodeParameters()
                .SetSource(source)
                .SetDpi(dpi)
                .SetExifPropertyItems(exifPropertyItems)
                .SetIptcPropertyItems(iptcPropertyItems)
                .SetXmpPacket(xmpPacket)
                .SetOutput(output)
                .SetContainerFormat(containerFormat)
                .SetPreferredVendor(preferredVendor)
                .SetEncoderOptions(encoderOptions)
                .SetMetadataTranscoder(metadataTranscoder)
                .SetProgressCallback(progressCallback)
                .SetProgressCallbackSender(progressCallbackSender)
                .EnsureFrozen();

            WicEncoder encoder = new WicEncoder(wep);

            // Registration order sets OnError priority. The out-of-memory handler acts first, and
            // the two later handlers return early unless their specific failure matches.
            encoder.AddErrorHandler(new OutOfMemoryErrorHandler());
            encoder.AddErrorHandler(new TooMuchMetadataErrorHandler());
            encoder.AddErrorHandler(new SourceRectDoesNotMatchDimensionsErrorHandler());

            encoder.Encode();
        }

        private sealed class OutOfMemoryErrorHandler
            : WicEncoderErrorHandler
        {
            /// <summary>
            /// Up to three consecutive out-of-memory retries are allowed; the fourth consecutive
            /// failure aborts.
            /// </summary>
            private const int maxOutOfMemorySpreeCount = 3;
            private int outOfMemorySpreeCount = 0;

            public OutOfMemoryErrorHandler()
            {
            }

            /// <summary>
            /// Preview runs for every failure before any OnError, and a failure that is not
            /// out-of-memory resets the streak. Only consecutive out-of-memory failures are
            /// counted.
            /// </summary>
            public override void OnPreviewError(WicEncoder encoder, WicEncoderErrorEventArgs e)
            {
                if (!IsOutOfMemoryException(e.Exception))
                {
                    this.outOfMemorySpreeCount = 0;
                }

                base.OnPreviewError(encoder, e);
            }

            public override void OnError(WicEncoder sender, WicEncoderErrorEventArgs e)
            {
                if (IsOutOfMemoryException(e.Exception))
                {
                    outOfMemorySpreeCount++;

                    // Trace: the first three consecutive failures raise the count to 1, 2 and 3
                    // and each retries. The fourth raises it to 4, which is more than 3, so Abort
                    // throws and the cleanup and retry below are skipped.
                    if (outOfMemorySpreeCount > maxOutOfMemorySpreeCount)
                    {
                        e.Abort();
                    }

                    // Blocks until a critical cleanup has finished, then retries with the very
                    // same parameters.
                    CleanupManager.RequestCleanup(CleanupMode.Critical);
                    CleanupManager.WaitForPendingCleanup();
                    e.Retry(e.Parameters);
                }

                base.OnError(sender, e);
            }

            /// <summary>
            /// Returns true for a direct out-of-memory exception or an aggregate containing one.
            /// Otherwise it follows the inner-exception chain recursively, and a null reaches
            /// false.
            /// </summary>
            private static bool IsOutOfMemoryException(Exception? ex)
            {
                if (ex is OutOfMemoryException)
                {
                    return true;
                }

                if (ex is AggregateException ae && ae.HasAny<OutOfMemoryException>())
                {
                    return true;
                }

                if (ex?.InnerException is not null)
                {
                    return IsOutOfMemoryException(ex.InnerException);
                }

                return false;
            }
        }

        private sealed class TooMuchMetadataErrorHandler
            : WicEncoderErrorHandler
        {
            public TooMuchMetadataErrorHandler()
                : base()
            {
            }

            /// <summary>
            /// Acts only on a WicEncodeException from FrameWriteSource that wraps
            /// TooMuchMetadataException; anything else is left for the other handlers.
            /// </summary>
            public override void OnError(WicEncoder sender, WicEncoderErrorEventArgs e)
            {
                if (e.Exception is not WicEncodeException encodeEx)
                {
                    return;
                }

                if (encodeEx.Location != WicEncodeLocation.FrameWriteSource)
                {
                    return;
                }

                if (encodeEx.InnerException is not TooMuchMetadataException)
                {
                    return;
                }

                IReadOnlyList<ExifPropertyItem>? exifPropertyItems = e.Parameters.ExifPropertyItems;

                // With nothing left to drop, the handler aborts. Abort always throws, so the next
                // line is never reached and only ends the code path.
                if (exifPropertyItems is null || exifPropertyItems.Count == 0)
                {
                    e.Abort();
                    throw new UnreachableCodeException();
                }

                // A linear scan finds the item with the most data bytes, and ties keep the earlier
                // index. For sizes [10, 500, 500, 20], index 1 is removed.
                int indexOfLargestItem = 0;

                for (int i = 1; i < exifPropertyItems.Count; ++i)
                {
                    if (exifPropertyItems[i].Value.Data.Count > exifPropertyItems[indexOfLargestItem].Value.Data.Count)
                    {
                        indexOfLargestItem = i;
                    }
                }

                // Works on a copy, so the ticket's own list stays unchanged. Each retry drops one
                // more item until the list is empty, and then the handler aborts.
                List<ExifPropertyItem> replacementExifPropertyItems = new List<ExifPropertyItem>(exifPropertyItems);
                replacementExifPropertyItems.RemoveAt(indexOfLargestItem);

                // Clones the parameters and changes only the EXIF list; every other setting
                // carries over to the retry.
                WicEncodeParameters retryParameters = e.Parameters
                    .Clone()
                    .SetExifPropertyItems(replacementExifPropertyItems);

                e.Retry(retryParameters);
            }
        }

        private sealed class SourceRectDoesNotMatchDimensionsErrorHandler
            : WicEncoderErrorHandler
        {
            public SourceRectDoesNotMatchDimensionsErrorHandler()
                : base()
            {
            }

            /// <summary>
            /// Filters the same way, but for SourceRectDoesNotMatchDimensionsException.
            /// </summary>
            public override void OnError(WicEncoder sender, WicEncoderErrorEventArgs e)
            {
                if (e.Exception is not WicEncodeException encodeEx)
                {
                    return;
                }

                if (encodeEx.Location != WicEncodeLocation.FrameWriteSource)
                {
                    return;
                }

                if (encodeEx.InnerException is not SourceRectDoesNotMatchDimensionsException)
                {
                    return;
                }

                // If the failure already happened in AllAtOnce mode, there is nothing left to try.
                // Abort throws, so the retry below is not reached.
                if (e.Parameters.WriteSourceMode == WriteSourceMode.AllAtOnce)
                {
                    e.Abort();
                }

                // Retries once in AllAtOnce mode. If that attempt fails the same way, the check
                // above aborts.
                var retryParameters = e.Parameters
                    .Clone()
                    .SetWriteSourceMode(WriteSourceMode.AllAtOnce);

                e.Retry(retryParameters);
            }
        }
    }
}
