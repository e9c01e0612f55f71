/*
 * Exposes a precomputed OptimizedGeometryData as a Geometry. IsEmpty, IsInfinite and the two
 * MayHave checks are read straight from the data's stored flags, and the Direct2D geometry comes
 * from its GeometryProvider. The Data property defaults to OptimizedGeometryData.Empty and coerces
 * null to it.
 */
using System;
using System.Windows;
using PaintDotNet.Data.Direct2DHelpers;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.IO;
using PaintDotNet.UI.ObjectModel;

namespace PaintDotNet.UI.Media
{
    internal sealed class OptimizedGeometry
        : Geometry
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
                nameof(Data),
                typeof(OptimizedGeometryData),
                typeof(OptimizedGeometry),
                new PropertyMetadata(
                    OptimizedGeometryData.Empty,
                    propertyChangedCallback: null,
                    (dO, bV) => ((OptimizedGeometry)dO).CoerceDataProperty(bV)));

        public OptimizedGeometry()
        {
        }

        public OptimizedGeometry(OptimizedGeometryData data)
        {
            Data = data;
        }
        
        protected override Freezable CreateInstanceCore()
        {
            return new OptimizedGeometry();
        }

        public override bool IsEmpty => Data.IsEmpty;

        public override bool IsInfinite => Data.IsInfinite;

        public override bool MayHaveCurves()
        {
            return Data.MayHaveCurves;
        }

        public override bool MayHaveHollowSegments()
        {
            return Data.MayHaveHollowSegments;
        }

        public OptimizedGeometryData Data
        {
            get => GetValue(DataProperty).NotNull().CastTo<OptimizedGeometryData>();
            set => SetValue(DataProperty, value.NotNull());
        }

        /// <summary>
        /// Coercing null to Empty keeps the getter's NotNull check from failing and lets the flag
        /// properties read Data without null tests.
        /// </summary>
        private object CoerceDataProperty(object? baseValue)
        {
            return baseValue ?? OptimizedGeometryData.Empty;
        }

        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            var d2dFactory = services.GetRequiredService<IDirect2DFactory>();
            // No shape is computed here; the provider stored in the data builds the Direct2D
            // geometry from the factory.
            return Data.GeometryProvider.ToDirect2DGeometry(d2dFactory);
        }
    }
}
