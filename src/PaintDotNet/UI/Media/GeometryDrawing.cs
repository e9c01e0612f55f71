/*
 * Draws one geometry with an optional fill brush and an optional pen, choosing on each render
 * between cached geometry realizations and plain fill or stroke calls. Four caches are built
 * lazily from the current property values on first use: a flattened fill shape, a widened stroke
 * outline, and filled and stroked realizations. OnChanged drops all of them together, so the next
 * render or clip request rebuilds them. When the drawing is frozen, each cache is frozen as it is
 * built. The clip is the fill shape when there is no pen and the widened stroke outline otherwise.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
    internal sealed class GeometryDrawing
        : Drawing
    {
        /// <summary>
        /// A null cache means it has not yet been built for the current property values. Each Get
        /// method below fills its own field, and fillGeometryTesselation is only set when
        /// NeedsFlattening is true.
        /// </summary>
        private Geometry? fillGeometryTesselation = null;
        private Geometry? drawGeometryTesselation = null;
        private FilledGeometryRealization? fillGeometryRealization = null;
        private StrokedGeometryRealization? drawGeometryRealization = null;

        /// <summary>
        /// Declared new to hide an inherited member of the same name. It defaults to Geometry.Empty
        /// and is coerced by the shared Geometry callback.
        /// </summary>
        public static new readonly DependencyProperty GeometryProperty = DependencyProperty.Register(
            nameof(Geometry),
            typeof(Geometry),
            typeof(GeometryDrawing),
            new PropertyMetadata(
                Geometry.Empty,
                propertyChangedCallback: null,
                Geometry.CoerceGeometryPropertyEmptyCallback));

        /// <summary>
        /// Any value other than Geometry.StandardFlatteningTolerance turns on NeedsFlattening. That
        /// changes both the fill tessellation and the stroke path used when realizations are off.
        /// </summary>
        public static readonly DependencyProperty FlatteningToleranceProperty = DependencyProperty.Register(
            nameof(FlatteningTolerance),
            typeof(double),
            typeof(GeometryDrawing),
            new PropertyMetadata(Geometry.StandardFlatteningTolerance));

        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register(
            nameof(Brush),
            typeof(Brush),
            typeof(GeometryDrawing),
            new PropertyMetadata(
                propertyChangedCallback: null));

        public static readonly DependencyProperty PenProperty = DependencyProperty.Register(
            nameof(Pen),
            typeof(Pen),
            typeof(GeometryDrawing),
            new PropertyMetadata(
                propertyChangedCallback: null));

        /// <summary>
        /// When true, which is the default, OnRender draws through cached realizations. When false,
        /// it falls back to FillGeometry and DrawGeometry calls.
        /// </summary>
        internal static readonly DependencyProperty AllowGeometryRealizationsProperty = DependencyProperty.Register(
            nameof(AllowGeometryRealizations),
            typeof(bool),
            typeof(GeometryDrawing),
            new PropertyMetadata(
                true));

        public GeometryDrawing()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GeometryDrawing();
        }

        /// <summary>
        /// Every cache was built from the old Geometry, Pen or FlatteningTolerance, so any change
        /// clears all four before the base notification runs.
        /// </summary>
        protected override void OnChanged()
        {
            this.fillGeometryTesselation = null;
            this.drawGeometryTesselation = null;
            this.fillGeometryRealization = null;
            this.drawGeometryRealization = null;

            base.OnChanged();
        }

        /// <summary>
        /// Infinite and empty geometries return the shared constants without building a cache.
        /// Otherwise a drawing without a pen clips to its fill shape, which may be flattened, and a
        /// stroked drawing clips to the widened stroke outline only.
        /// </summary>
        protected override Geometry CreateClip()
        {
            Geometry geometry = this.Geometry;

            if (geometry.IsInfinite)
            {
                return Geometry.Infinite;
            }
            else if (geometry.IsEmpty)
            {
                return Geometry.Empty;
            }
            else if (this.Pen is null)
            {
                return GetFillGeometryTesselation();
            }
            else
            {
                return GetDrawGeometryTesselation();
            }
        }

        /// <summary>
        /// The fill is drawn before the stroke, so the stroke paints on top. An empty geometry
        /// draws nothing. A pen whose Brush is null is skipped, while a brush with no pen still
        /// fills.
        /// </summary>
        protected override void OnRender(IDrawingContext dc)
        {
            Geometry geometry = this.Geometry;

            if (geometry.IsEmpty)
            {
                return;
            }

            Brush? brush = this.Brush;
            Pen? pen = this.Pen;

            bool allowGeometryRealizations = this.AllowGeometryRealizations;

            if (brush is not null)
            {
                if (allowGeometryRealizations)
                {
                    FilledGeometryRealization fillGeometryRealization = GetFillGeometryRealization();
                    dc.DrawGeometryRealization(fillGeometryRealization, brush);
                }
                else
                {
                    Geometry fillGeometryTesselation = GetFillGeometryTesselation();
                    dc.FillGeometry(fillGeometryTesselation, brush);
                }
            }

            if (pen is not null && pen.Brush is not null)
            {
                if (allowGeometryRealizations)
                {
                    StrokedGeometryRealization drawGeometryRealization = GetDrawGeometryRealization();
                    dc.DrawGeometryRealization(drawGeometryRealization, pen.Brush);
                }
                else
                {
                    // Without realizations, a non-standard tolerance is applied by pre-widening
                    // the stroke into a WidenedGeometry and filling that with the pen's brush. At
                    // the standard tolerance, the pen draws the original geometry directly.
                    if (this.NeedsFlattening)
                    {
                        Geometry drawGeometryTesselation = GetDrawGeometryTesselation();
                        dc.FillGeometry(drawGeometryTesselation, pen.Brush);
                    }
                    else
                    {
                        dc.DrawGeometry(geometry, pen);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the original geometry unchanged when it is empty or the tolerance is standard.
        /// For example, a FlatteningTolerance equal to Geometry.StandardFlatteningTolerance never
        /// allocates a FlattenedGeometry; only a differing value builds and caches one.
        /// </summary>
        private Geometry GetFillGeometryTesselation()
        {
            Geometry geometry = this.Geometry;

            if (geometry.IsEmpty)
            {
                // Nothing to tesselate; caller should special-case this, but we're being pretty loosey-goosey here
                return geometry;
            }
            else if (!this.NeedsFlattening)
            {
                // No flattening tesselation needed, use the original geometry
                return geometry;
            }
            else if (this.fillGeometryTesselation is null)
            {
                FlattenedGeometry flattenedGeometry = new()
                {
                    Geometry = geometry,
                    FlatteningTolerance = this.FlatteningTolerance
                };

                // A frozen drawing gets a frozen cache, matching its own read-only state.
                if (this.IsFrozen)
                {
                    flattenedGeometry.Freeze();
                }

                this.fillGeometryTesselation = flattenedGeometry;
            }

            return this.fillGeometryTesselation;
        }
        
        /// <summary>
        /// Unlike the fill path, this always builds a WidenedGeometry, even at the standard
        /// tolerance. The stroke style comes from the Pen, and the thickness falls back to 0 when
        /// there is no pen; both callers only reach this with a pen set.
        /// </summary>
        private Geometry GetDrawGeometryTesselation()
        {
            if (this.drawGeometryTesselation is null)
            {
                WidenedGeometry widenedGeometry = new()
                {
                    Geometry = this.Geometry,
                    StrokeStyle = this.Pen,
                    Thickness = this.Pen?.Thickness ?? 0,
                    FlatteningTolerance = this.FlatteningTolerance
                };

                if (this.IsFrozen)
                {
                    widenedGeometry.Freeze();
                }

                this.drawGeometryTesselation = widenedGeometry;
            }

            return this.drawGeometryTesselation;
        }

        /// <summary>
        /// Unlike GetFillGeometryTesselation, this does not check for an empty geometry. It relies
        /// on OnRender returning early for that case.
        /// </summary>
        private FilledGeometryRealization GetFillGeometryRealization()
        {
            if (this.fillGeometryRealization is null)
            {
                FilledGeometryRealization filledGeometryRealization = new()
                {
                    Geometry = this.Geometry,
                    FlatteningTolerance = this.FlatteningTolerance
                };

                if (this.IsFrozen)
                {
                    filledGeometryRealization.Freeze();
                }

                this.fillGeometryRealization = filledGeometryRealization;
            }

            return this.fillGeometryRealization;
        }

        /// <summary>
        /// Same lazy pattern for the stroke: the Pen supplies both the style and the thickness,
        /// with a thickness of 0 if there is no pen.
        /// </summary>
        private StrokedGeometryRealization GetDrawGeometryRealization()
        {
            if (this.drawGeometryRealization is null)
            {
                StrokedGeometryRealization strokedGeometryRealization = new()
                {
                    Geometry = this.Geometry,
                    StrokeStyle = this.Pen,
                    Thickness = this.Pen?.Thickness ?? 0,
                    FlatteningTolerance = this.FlatteningTolerance
                };

                if (this.IsFrozen)
                {
                    strokedGeometryRealization.Freeze();
                }

                this.drawGeometryRealization = strokedGeometryRealization;
            }

            return this.drawGeometryRealization;
        }

        public Geometry Geometry
        {
            [return: NotNull]
            get => (Geometry)this.GetValue(GeometryProperty).NotNull();
            set => this.SetValue(GeometryProperty, value.NotNull());
        }

        public double FlatteningTolerance
        {
            get => (double)this.GetValue(FlatteningToleranceProperty).NotNull();
            set => this.SetValue(FlatteningToleranceProperty, value);
        }

        /// <summary>
        /// The comparison is exact, so any tolerance other than the standard constant, even one
        /// differing only slightly, counts as needing flattening.
        /// </summary>
        private bool NeedsFlattening => this.FlatteningTolerance != Geometry.StandardFlatteningTolerance;

        public Brush? Brush
        {
            get => (Brush?)this.GetValue(BrushProperty);
            set => this.SetValue(BrushProperty, value);
        }

        public Pen? Pen
        {
            get => (Pen?)this.GetValue(PenProperty);
            set => this.SetValue(PenProperty, value);
        }

        internal bool AllowGeometryRealizations
        {
            get => (bool)this.GetValue(AllowGeometryRealizationsProperty).NotNull();
            set => this.SetValue(AllowGeometryRealizationsProperty, value.GetBoxed());
        }
    }
}
