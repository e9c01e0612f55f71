/*
 * Exposes the glyph outlines of a TextLayout as a Direct2D geometry placed at Origin. Both the
 * transformed and untransformed geometry requests go through one helper, which resolves the
 * DirectWrite layout through the resource cache and then asks the Direct2D factory for a geometry
 * built from it, passing the origin, pixel-snapping flag, transform and pixels-per-DIP.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Markup content of this element is assigned to the TextLayout property.
    /// </summary>
    [ContentProperty(nameof(TextLayout))]
    internal sealed class TextLayoutGeometry
        : Geometry
    {
        public TextLayoutGeometry()
        {
        }

        protected override Freezable CreateInstanceCore() => new TextLayoutGeometry();

        public static readonly DependencyProperty TextLayoutProperty =
            DependencyProperty.Register(
                nameof(TextLayout),
                typeof(TextLayout),
                typeof(TextLayoutGeometry));

        public TextLayout? TextLayout
        {
            get => (TextLayout?)GetValue(TextLayoutProperty);
            set => SetValue(TextLayoutProperty, value);
        }

        public static readonly DependencyProperty OriginProperty =
            DependencyProperty.Register(
                nameof(Origin),
                typeof(Point2Double),
                typeof(TextLayoutGeometry),
                new PropertyMetadata(new Point2Double(0.0, 0.0)));

        public Point2Double Origin
        {
            get => (Point2Double)GetValue(OriginProperty).NotNull();
            set => SetValue(OriginProperty, value);
        }

        public static readonly DependencyProperty IsPixelSnappingDisabledProperty =
            DependencyProperty.Register(
                nameof(IsPixelSnappingDisabled),
                typeof(bool),
                typeof(TextLayoutGeometry),
                new PropertyMetadata(false.Box()));

        public bool IsPixelSnappingDisabled
        {
            get => (bool)GetValue(IsPixelSnappingDisabledProperty).NotNull();
            set => SetValue(IsPixelSnappingDisabledProperty, value.Box());
        }

        /// <summary>
        /// Defaults to 1.0 and is handed to the Direct2D factory as a float together with the other
        /// settings.
        /// </summary>
        public static readonly DependencyProperty PixelsPerDipProperty =
            DependencyProperty.Register(
                nameof(PixelsPerDip),
                typeof(double),
                typeof(TextLayoutGeometry),
                new PropertyMetadata(1.0.Box()));

        public double PixelsPerDip
        {
            get => (double)GetValue(PixelsPerDipProperty).NotNull();
            set => SetValue(PixelsPerDipProperty, value.Box());
        }
        /// <summary>
        /// Empty when no layout is set or its text is null or empty; a layout holding only spaces
        /// still counts as non-empty here.
        /// </summary>
        public override bool IsEmpty => TextLayout is not TextLayout textLayout || string.IsNullOrEmpty(textLayout.Text);

        public override bool IsInfinite => false;

        /// <summary>
        /// Answers true without inspecting the text, as is the case for MayHaveHollowSegments
        /// below.
        /// </summary>
        public override bool MayHaveCurves() => true;

        public override bool MayHaveHollowSegments() => true;

        private protected override IGeometry CreateTransformedDirect2DGeometry(
            IServiceProvider services,
            in Matrix3x2Float transform)
        {
            return CreateDirect2DGeometry(services, transform);
        }

        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            // A null transform asks the helper for the geometry in the layout's own coordinates.
            return CreateDirect2DGeometry(services, transform: null);
        }

        private IGeometry CreateDirect2DGeometry(
            IServiceProvider services,
            in Matrix3x2Double? transform)
        {
            IDirect2DFactory d2DFactory = services.GetRequiredService<IDirect2DFactory>();
            IResourceCache resourceCache = services.GetRequiredService<IResourceCache>();

            TextLayout? textLayout = TextLayout;
            if (textLayout is null)
            {
                // With no layout, the shared empty geometry is taken from the cache; CreateRef
                // hands back a separate reference to it, in line with the new geometry returned at
                // the end.
                return resourceCache.GetCachedOrCreateResource<IGeometry>(Geometry.Empty).CreateRef();
            }

            Point2Double origin = Origin;
            bool isPixelSnappingDisabled = IsPixelSnappingDisabled;
            double pixelsPerDip = PixelsPerDip;

            // TextLayout is the resource provider here, so when the cache has no layout for it,
            // TextLayout's CreateResource builds one with its clamped sizes and extents.
            var dwTextLayout = resourceCache.GetCachedOrCreateResource<ITextLayout>(textLayout);

            // Doubles are narrowed to float for Direct2D; a null transform stays null through the
            // nullable conversion.
            return d2DFactory.CreateGeometryFromTextLayout(
                dwTextLayout,
                (Point2Float)origin,
                isPixelSnappingDisabled,
                (Matrix3x2Float?)transform,
                (float)pixelsPerDip);
        }
    }
}
