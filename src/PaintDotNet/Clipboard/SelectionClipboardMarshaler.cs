/*
 * Moves a selection, held as a list of polygons of double-precision points, between the app and
 * the clipboard. Writing turns each polygon into one comma-separated coordinate string and stores
 * the strings in a JSON array as clipboard text. Reading builds three source readers: JSON text,
 * the geometry mask in masked bitmap metadata, and the size in image metadata. It hands them to a
 * combined reader in that order. Bounds queries ask the same three sources in the same order, and
 * each source parses its own data and turns any non-critical failure into null. Readers and
 * writers are made fresh for each clipboard transaction.
 */
using Newtonsoft.Json.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PaintDotNet.Clipboard
{
    /// <summary>
    /// Selections are written as JSON text holding one string per polygon, and are read back from
    /// that text or from masked bitmap or image metadata.
    /// </summary>
    internal sealed class SelectionClipboardMarshaler
        : ClipboardMarshaler<IReadOnlyList<IReadOnlyList<Point2Double>>>,
          ISelectionClipboardMarshaler
    {
        /// <summary>
        /// The writer uses this name as the JSON key, and the reader uses it as a substring test
        /// for whether clipboard text looks like a selection, so both sides depend on the same
        /// value.
        /// </summary>
        private const string polygonListID = "polygonList";

        public SelectionClipboardMarshaler()
        {
        }

        public override bool CanRead => true;

        public override bool CanWrite => true;

        /// <summary>
        /// Returns the selection-specific reader type, which also offers TryGetSelectionBounds;
        /// OnCreateReaderT returns the same kind of object through the generic base.
        /// </summary>
        public ISelectionClipboardReader CreateReader(IClipboardTransaction transaction)
        {
            return CreateSelectionClipboardReader(transaction);
        }

        protected override IClipboardReader<IReadOnlyList<IReadOnlyList<Point2Double>>> OnCreateReaderT(IClipboardTransaction transaction)
        {
            return CreateSelectionClipboardReader(transaction);
        }

        /// <summary>
        /// Each call builds a new reader bound to the given transaction; nothing is cached between
        /// transactions.
        /// </summary>
        private ISelectionClipboardReader CreateSelectionClipboardReader(IClipboardTransaction transaction)
        {
            return new SelectionClipboardReader(transaction);
        }

        protected override IClipboardWriter<IReadOnlyList<IReadOnlyList<Point2Double>>> OnCreateWriterT(IClipboardTransaction transaction)
        {
            // Only the JSON text form is written; both metadata sources are read here but never
            // produced.
            return new JsonSelectionWriter(transaction);
        }

        /// <summary>
        /// This composite reader keeps the three source readers in their own fields, so bounds can
        /// be asked of each one directly. The combined reader exposes only the generic data
        /// interface.
        /// </summary>
        private sealed class SelectionClipboardReader
            : SelectionClipboardReaderBase
        {
            private readonly ISelectionClipboardReader jsonReader;
            private readonly ISelectionClipboardReader maskedBitmapMetadataReader;
            private readonly ISelectionClipboardReader imageMetadataReader;
            /// <summary>
            /// Built once in the constructor from the same three instances, so data reads and
            /// bounds queries see the same sources.
            /// </summary>
            private readonly IClipboardReader<IReadOnlyList<IReadOnlyList<Point2Double>>> combinedReader;

            public SelectionClipboardReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.jsonReader = new JsonSelectionReader(Transaction);
                this.maskedBitmapMetadataReader = new SelectionFromMaskedBitmapMetadataReader(Transaction);
                this.imageMetadataReader = new SelectionFromImageMetadataReader(Transaction);

                // Reader order sets priority: the JSON text is tried before masked bitmap
                // metadata, and the full-image rectangle comes last.
                this.combinedReader = ClipboardExtensions.CreateCombinedReader(
                    transaction.Clipboard,
                    new IClipboardReader<IReadOnlyList<IReadOnlyList<Point2Double>>>[]
                    {
                        this.jsonReader,
                        this.maskedBitmapMetadataReader,
                        this.imageMetadataReader,
                    }
                );
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                // Availability and data both come from the combined reader; the fields are used
                // directly only for bounds.
                return combinedReader.IsDataMaybeAvailable();
            }

            protected override IReadOnlyList<IReadOnlyList<Point2Double>>? OnMaybeGetDataT()
            {
                return combinedReader.MaybeGetData();
            }

            /// <summary>
            /// Uses the same priority as the combined reader: the first source giving bounds wins.
            /// </summary>
            public override RectDouble? TryGetSelectionBounds()
            {
                // Each call runs the source's full base check, which covers availability, parsing
                // and bounds. For example, text holding "polygonList" but malformed JSON throws
                // inside the JSON reader and gives null, so the masked bitmap metadata is tried
                // next.
                var result1 = this.jsonReader.TryGetSelectionBounds();
                if (result1 is null)
                {
                    var result2 = this.maskedBitmapMetadataReader.TryGetSelectionBounds();
                    if (result2 is null)
                    {
                        var result3 = this.imageMetadataReader.TryGetSelectionBounds();
                        if (result3 is null)
                        {
                            return null;
                        }
                        else
                        {
                            return result3;
                        }
                    }
                    else
                    {
                        return result2;
                    }
                }
                else
                {
                    return result1;
                }
            }
        }

        /// <summary>
        /// Shared bounds logic for every source reader: subclasses supply only availability and
        /// data, and bounds are derived from the parsed polygons.
        /// </summary>
        private abstract class SelectionClipboardReaderBase
            : ClipboardReaderImpl<IReadOnlyList<IReadOnlyList<Point2Double>>>,
              ISelectionClipboardReader
        {
            protected SelectionClipboardReaderBase(IClipboardTransaction transaction)
                : base(transaction)
            {
            }

            /// <summary>
            /// Any non-critical failure while reading gives null bounds instead of an exception.
            /// </summary>
            public virtual RectDouble? TryGetSelectionBounds()
            {
                using (Systrace.BeginEvent($"SelectionClipboardReaderBase::TryGetSelectionBounds"))
                {
                    using (Systrace.BeginEvent("IsDataMaybeAvailable"))
                    {
                        // Returns early so no parse is attempted when the source reports nothing
                        // present.
                        if (!this.IsDataMaybeAvailable())
                        {
                            return null;
                        }
                    }

                    IReadOnlyList<IReadOnlyList<Point2Double>>? polygonList;

                    try
                    {
                        using (Systrace.BeginEvent("MaybeGetData"))
                        {
                            polygonList = this.MaybeGetData();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Critical exceptions still propagate; only ordinary failures such as
                        // FormatException or an invalid cast become null.
                        if (ex.IsCriticalException())
                        {
                            throw;
                        }

                        return null;
                    }

                    // A null polygon list yields null bounds; otherwise the Bounds extension is
                    // applied to the whole list.
                    return polygonList?.Bounds();
                }
            }
        }

        private sealed class JsonSelectionReader
            : SelectionClipboardReaderBase
        {
            /// <summary>
            /// Every check and read goes through plain clipboard text; the JSON lives in no format
            /// of its own.
            /// </summary>
            private readonly IClipboardReader<string> textReader;

            public JsonSelectionReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.textReader = transaction.CreateTextReader();
            }

            /// <summary>
            /// Only text containing the property name counts as a selection, so ordinary copied
            /// text does not show as available.
            /// </summary>
            protected override bool OnIsDataMaybeAvailable()
            {
                if (this.textReader.IsDataMaybeAvailable())
                {
                    // The availability check reads the whole text, so its cost grows with the
                    // length of what was copied.
                    var jsonText = this.textReader.MaybeGetData();
                    if (jsonText is not null &&
                        jsonText.Contains(polygonListID, StringComparison.InvariantCulture))
                    {
                        return true;
                    }
                }

                return false;
            }

            protected override IReadOnlyList<IReadOnlyList<Point2Double>>? OnMaybeGetDataT()
            {
                // Availability is not checked again here; DeserializePolygonListFromJson repeats
                // the substring test and throws if it fails.
                var jsonText = this.textReader.MaybeGetData();
                if (jsonText is null)
                {
                    return null;
                }
                else
                {
                    return DeserializePolygonListFromJson(jsonText);
                }
            }

            private static IReadOnlyList<IReadOnlyList<Point2Double>> DeserializePolygonListFromJson(string jsonText)
            {
                // This cheap substring check rejects text before the full JSON parse.
                if (!jsonText.Contains(polygonListID, StringComparison.InvariantCulture))
                {
                    throw new FormatException($"'{polygonListID}' property was not found");
                }

                // A missing or non-array property, or an element that is not a string, throws
                // here. The base reader turns that into null bounds.
                var jObj = JObject.Parse(jsonText);
                // The explicit cast throws InvalidCastException if the property holds something
                // other than an array.
                var polygonListArr = (JArray)jObj[polygonListID]!;
                // Pooled list sized up front and filled by index.
                var polygonList = PooledArrayList<PooledNativeList<Point2Double>>.Get();
                // Count is set before the loop so every index up to Count - 1 is valid for
                // assignment.
                polygonList.Count = polygonListArr.Count;

                for (int i = 0, tDim = polygonListArr.Count; i < tDim; ++i)
                {
                    // Each element must be a string JValue, as written by
                    // SerializePolygonToString; a nested array or object fails the cast.
                    var polyString = (string)polygonListArr[i]!;
                    var poly = DeserializePolygonFromString(polyString);
                    polygonList[i] = poly;
                }

                return polygonList;
            }

            /// <summary>
            /// The text is a flat list "x0,y0,x1,y1,...", so "1,2,3,4" gives the points (1,2) and
            /// (3,4).
            /// </summary>
            private static PooledNativeList<Point2Double> DeserializePolygonFromString(string text)
            {
                // An empty string splits into one empty part, which fails the even-count check.
                var textParts = text.Split(',');

                // "1,2,3" splits into three parts, which is odd, so it is rejected before any
                // number is parsed.
                if ((textParts.Length % 2) != 0)
                {
                    throw new FormatException("expected an even number of elements");
                }

                // Parsing uses invariant culture to match the writer, so a comma decimal separator
                // never clashes with the list separator.
                using var textValues = textParts
                    .Select(e => double.Parse(e, NumberFormatInfo.InvariantInfo))
                    .ToPooledNativeList();

                // Four values such as "1,2,3,4" give 4 / 2 = 2 points; the parity check above
                // means no value is dropped.
                var pointCount = textValues.Count / 2;
                var poly = PooledNativeList<Point2Double>.Get();
                // Sized up front and filled by index, the same way as the outer list.
                poly.Count = pointCount;

                for (int i = 0; i < pointCount; ++i)
                {
                    var x = textValues[i * 2];
                    var y = textValues[i * 2 + 1];
                    var v = new Point2Double(x, y);
                    poly[i] = v;
                }

                // The temporary value list is released by its using declaration, while the
                // returned polygon passes to the caller inside the outer pooled list.
                return poly;
            }
        }

        private sealed class JsonSelectionWriter
            : ClipboardWriterImpl<IReadOnlyList<IReadOnlyList<Point2Double>>>
        {
            private readonly IClipboardWriter<string> textWriter;

            public JsonSelectionWriter(IClipboardTransaction transaction)
                : base(transaction)
            {
                // Writes go through a text writer created from this transaction, the counterpart
                // of the reader's text reader.
                this.textWriter = this.Transaction.CreateTextWriter();
            }

            protected override bool OnCanAddData(IReadOnlyList<IReadOnlyList<Point2Double>> data)
            {
                // Any polygon list is accepted. An empty one is written as an object whose
                // "polygonList" array is empty.
                return true;
            }

            protected override void OnAddData(IReadOnlyList<IReadOnlyList<Point2Double>> data)
            {
                var jsonText = SerializePolygonListToJson(data);
                this.textWriter.AddData(jsonText);
            }

            private static string SerializePolygonListToJson(IReadOnlyList<IReadOnlyList<Point2Double>> polygonList)
            {
                // A polygon with points (0,0) and (1,0) becomes the string "0,0,1,0", and each
                // polygon becomes one array element in input order.
                var jArray = new JArray(
                    from poly in polygonList
                    let polyString = SerializePolygonToString(poly)
                    select new JValue(polyString)
                    );

                var jObj = new JObject(
                    new JProperty(polygonListID, jArray)
                );

                // JObject.ToString produces indented JSON; the reader only needs the property name
                // to appear and the text to parse.
                return jObj.ToString();
            }

            private static string SerializePolygonToString(IReadOnlyList<Point2Double> polygon)
            {
                var sb = new StringBuilder();
                // isFirst keeps a comma between points but none before the first, so points (1,2)
                // and (3,4) give "1,2,3,4". A polygon with no points gives an empty string.
                bool isFirst = true;

                foreach (var point in polygon)
                {
                    if (!isFirst)
                    {
                        sb.Append(',');
                    }

                    // G17 writes enough digits for every double to parse back to the same value.
                    var x = point.X.ToString("G17", NumberFormatInfo.InvariantInfo);
                    var y = point.Y.ToString("G17", NumberFormatInfo.InvariantInfo);

                    sb.Append(x);
                    sb.Append(',');
                    sb.Append(y);

                    isFirst = false;
                }

                return sb.ToString();
            }
        }

        private sealed class SelectionFromMaskedBitmapMetadataReader
            : SelectionClipboardReaderBase
        {
            /// <summary>
            /// Reads the metadata object attached to a masked bitmap copy, through the
            /// managed-object clipboard format.
            /// </summary>
            private readonly IClipboardReader<MaskedBitmapMetadata> reader;

            public SelectionFromMaskedBitmapMetadataReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = transaction.CreateManagedObjectReaderInternal<MaskedBitmapMetadata>();
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                // Availability depends only on the presence of the metadata object; the mask is
                // not examined until data is requested.
                return this.reader.IsDataMaybeAvailable();
            }

            protected override IReadOnlyList<IReadOnlyList<Point2Double>>? OnMaybeGetDataT()
            {
                // A null result means no usable metadata, which is passed on as null rather than
                // as an empty selection.
                var maskedBitmapMetadata = this.reader.MaybeGetData();
                if (maskedBitmapMetadata is not null)
                {
                    // Turns the mask geometry into a polygon list so the selection follows the
                    // copied bitmap's mask.
                    return maskedBitmapMetadata.GeometryMask.ToFrozen().GetPolygonList();
                }
                else
                {
                    return null;
                }
            }
        }

        private sealed class SelectionFromImageMetadataReader
            : SelectionClipboardReaderBase
        {
            /// <summary>
            /// Reads only the image metadata, whose Size is the one value this reader uses.
            /// </summary>
            private readonly IClipboardReader<ClipboardImageMetadata> reader;

            public SelectionFromImageMetadataReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = transaction.CreateImageMetadataClipboardReader();
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                // Any clipboard image that has metadata counts as a possible selection source, so
                // this reader serves as the last fallback in the combined order.
                return this.reader.IsDataMaybeAvailable();
            }

            protected override IReadOnlyList<IReadOnlyList<Point2Double>>? OnMaybeGetDataT()
            {
                // For an image of size 640×480, the result is one polygon around the rectangle
                // from (0,0) to (640,480).
                var imageMetadata = this.reader.MaybeGetData();
                if (imageMetadata is not null)
                {
                    // Image metadata only gives a size, so the selection is one rectangle at the
                    // origin covering the whole image.
                    return new GeometryList(new RectInt32(Point2Int32.Zero, imageMetadata.Size)).GetPolygonList();
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
