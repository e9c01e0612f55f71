/*
 * Holds a geometry provider together with four flags that describe it, and can write and read them
 * as a binary record. Save writes a type cookie, then IsEmpty, IsInfinite, MayHaveCurves and
 * MayHaveHollowSegments, and finally the provider. Load reads the same fields in the same order.
 * The shared Empty instance is built once from a Direct2D empty geometry.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.Data.Direct2DHelpers;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.IO;
using PaintDotNet.ObjectModel;
using PaintDotNet.Threading;

namespace PaintDotNet.UI.Media
{
    internal sealed class OptimizedGeometryData
    {
        public GeometryProvider GeometryProvider { get; private init; }

        public bool IsEmpty { get; private init; }

        public bool IsInfinite { get; private init; }

        public bool MayHaveCurves { get; private init; }

        public bool MayHaveHollowSegments { get; private init; }

        public OptimizedGeometryData(
            GeometryProvider geometryProvider,
            bool isEmpty,
            bool isInfinite,
            bool mayHaveCurves,
            bool mayHaveHollowSegments)
        {
            GeometryProvider = geometryProvider;
            IsEmpty = isEmpty;
            IsInfinite = isInfinite;
            MayHaveCurves = mayHaveCurves;
            MayHaveHollowSegments = mayHaveHollowSegments;
        }

        public static OptimizedGeometryData Load(Stream input)
        {
            // A missing or different cookie means the stream does not hold this record, so the
            // data is rejected before any field is read.
            var typeCookie = input.TryReadValue<UInt128>();
            if (typeCookie is not UInt128 typeCookieValue || typeCookieValue != typeof(OptimizedGeometryData).GetTypeCookie()) {
                throw new FormatException();
            }

            // Each boolean must be read in the exact order Save writes it. A short stream yields
            // null here and is reported as a FormatException.
            var isEmpty = input.TryReadBoolean();
            if (isEmpty is null) {
                throw new FormatException();
            }

            var isInfinite = input.TryReadBoolean();
            if (isInfinite is null) {
                throw new FormatException();
            }

            var mayHaveCurves = input.TryReadBoolean();
            if (mayHaveCurves is null) {
                throw new FormatException();
            }

            var mayHaveHollowSegments = input.TryReadBoolean();
            if (mayHaveHollowSegments is null) {
                throw new FormatException();
            }

            // The provider is read last because Save writes it after the flags.
            var geometryProvider = GeometryProvider.Load(input);

            return new OptimizedGeometryData(
                geometryProvider,
                isEmpty.Value,
                isInfinite.Value,
                mayHaveCurves.Value,
                mayHaveHollowSegments.Value);
        }

        public void Save(Stream output)
        {
            output.WriteValue(typeof(OptimizedGeometryData).GetTypeCookie());
            output.WriteBoolean(IsEmpty);
            output.WriteBoolean(IsInfinite);
            output.WriteBoolean(MayHaveCurves);
            output.WriteBoolean(MayHaveHollowSegments);

            GeometryProvider.Save(output);
        }

        private static OptimizedGeometryData CreateEmptyData()
        {
            // Both using declarations release their resources at method exit, so the provider is
            // created while the empty geometry is still alive.
            using var d2dFactoryTicket = Direct2DFactory.Use();
            using var emptyGeometry = d2dFactoryTicket.Ref.CreateEmptyGeometry();
            var geometryProvider = GeometryProvider.Create(emptyGeometry);
            return new OptimizedGeometryData(
                geometryProvider,
                true,
                false,
                false,
                false);
        }

        /// <summary>
        /// Built once by the static initializer; its flags mark it as empty, finite, and free of
        /// curves and hollow segments.
        /// </summary>
        public static OptimizedGeometryData Empty { get; } = CreateEmptyData();
    }
}
