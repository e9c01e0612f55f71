/*
 * Lets callers draw with resource providers and double-precision geometry on an IDrawingContext by
 * resolving each provider to its device resource through the context, converting the values to the
 * float forms, and forwarding to the context's own overload of the same name. Required resources
 * go through GetCachedOrCreateResource, while optional ones (stroke styles, opacity brushes,
 * masks) go through SafeGetCachedOrCreateResource, which can yield null. The IPenProvider
 * overloads also resolve the pen's brush with the null-tolerant call and return without drawing
 * when it is null. Coordinate-list overloads only build a double struct and delegate to the struct
 * overload, so conversion and resolution happen in one place per shape.
 */
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Numerics;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DrawingContextExtensions
    {
        /// <summary>
        /// Draws a bitmap after resolving its provider; each nullable double argument stays null
        /// through its nullable cast, so leaving dstRect, srcRect or perspectiveTransform unset
        /// passes null to the underlying call.
        /// </summary>
        public static void DrawBitmap(
            this IDrawingContext dc, IResourceProvider<IDeviceBitmap> bitmap,
            RectDouble? dstRect = default, double opacity = 1.0, InterpolationMode mode = InterpolationMode.Linear,
            RectDouble? srcRect = default, Matrix4x4Double? perspectiveTransform = default)
        {
            var bitmapRaw = dc.GetCachedOrCreateResource(bitmap);
            // Opacity is narrowed with a plain float cast, so 0.5 stays 0.5f, while a value such
            // as 0.1 becomes the nearest float, about 0.10000000149.
            dc.DrawBitmap(
                bitmapRaw,
                ((RectFloat?)dstRect), (float)opacity, mode,
                ((RectFloat?)srcRect), ((Matrix4x4Float?)perspectiveTransform));
        }

        /// <summary>
        /// Packs the four numbers into an EllipseDouble and hands it to the struct overload, so
        /// resolution and float conversion happen only there.
        /// </summary>
        public static void DrawEllipse(
            this IDrawingContext dc,
            double centerX, double centerY, double radiusX, double radiusY,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawEllipse(dc, new EllipseDouble(centerX, centerY, radiusX, radiusY), brush, thickness, strokeStyle);
        }

        public static void DrawEllipse(this IDrawingContext dc, EllipseDouble ellipse,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            // The brush is required here; the stroke style below may be null and is resolved with
            // the null-tolerant call.
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(strokeStyle);
            // Thickness is narrowed with a language float cast, so a double beyond float range
            // becomes infinity.
            dc.DrawEllipse((Ellipse)ellipse, brushRaw, (float)thickness, strokeStyleRaw);
        }

        public static void DrawEllipse(
            this IDrawingContext dc,
            double centerX, double centerY, double radiusX, double radiusY,
            IPenProvider pen)
        {
            DrawEllipse(dc, new EllipseDouble(centerX, centerY, radiusX, radiusY), pen);
        }

        /// <summary>
        /// Unlike the brush overloads, the pen supplies brush, stroke style and width together.
        /// </summary>
        public static void DrawEllipse(this IDrawingContext dc, EllipseDouble ellipse,
            IPenProvider pen)
        {
            var brushRaw = dc.SafeGetCachedOrCreateResource(pen.Brush);
            // A pen whose brush resolves to null draws nothing, and the stroke style is then never
            // resolved.
            if (brushRaw is null)
            {
                return;
            }

            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(pen.StrokeStyle);
            // The pen's width is passed on without the float cast the brush overloads apply to
            // their double thickness.
            var thickness = pen.StrokeWidth;
            dc.DrawEllipse((Ellipse)ellipse, brushRaw, thickness, strokeStyleRaw);
        }

        /// <summary>
        /// Geometry and brush are both required; only the stroke style may be left null.
        /// </summary>
        public static void DrawGeometry(
            this IDrawingContext dc, IResourceProvider<IGeometry> geometry, IResourceProvider<IDeviceBrush> brush,
            double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var geometryRaw = dc.GetCachedOrCreateResource(geometry);
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(strokeStyle);
            dc.DrawGeometry(geometryRaw, brushRaw, (float)thickness, strokeStyleRaw);
        }

        public static void DrawGeometry(this IDrawingContext dc, IResourceProvider<IGeometry> geometry, IPenProvider pen)
        {
            // The brush is checked before the geometry is resolved, so a null pen brush returns
            // before any geometry resource is fetched or created.
            var brushRaw = dc.SafeGetCachedOrCreateResource(pen.Brush);
            if (brushRaw is null)
            {
                return;
            }

            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(pen.StrokeStyle);
            var thickness = pen.StrokeWidth;

            var geometryRaw = dc.GetCachedOrCreateResource(geometry);
            dc.DrawGeometry(geometryRaw, brushRaw, thickness, strokeStyleRaw);
        }

        /// <summary>
        /// Draws a geometry realization with a brush, both resolved as required resources; there is
        /// no thickness or stroke style to pass.
        /// </summary>
        public static void DrawGeometryRealization(
            this IDrawingContext dc, IResourceProvider<IGeometryRealization> geometryRealization,
            IResourceProvider<IDeviceBrush> brush)
        {
            var geometryRealizationRaw = dc.GetCachedOrCreateResource(geometryRealization);
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            dc.DrawGeometryRealization(geometryRealizationRaw, brushRaw);
        }

        /// <summary>
        /// Places the image at an optional offset; a null targetOffset and imageRect stay null
        /// through their nullable casts.
        /// </summary>
        public static void DrawImage(
            this IDrawingContext dc, IResourceProvider<IDeviceImage> image, Point2Double? targetOffset = default,
            RectDouble? imageRect = default, InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            var imageRaw = dc.GetCachedOrCreateResource(image);
            Point2Float? targetOffsetFloat = (Point2Float?)targetOffset;
            // The converted rectangle is kept in a local because the underlying call takes it by
            // ref, and a cast result cannot be passed by ref; anything written back to the local
            // is not returned to the caller.
            RectFloat? imageRectFloat = (RectFloat?)imageRect;
            dc.DrawImage(
                imageRaw,
                targetOffsetFloat, ref imageRectFloat, interpolationMode, compositeMode);
        }

        public static void DrawImage(
            this IDrawingContext dc, IResourceProvider<IDeviceImage> image, RectDouble targetRect, RectDouble? imageRect = default,
            InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            var imageRaw = dc.GetCachedOrCreateResource(image);
            // This overload maps the image into targetRect and forwards to the
            // DeviceContextExtensions method by a direct static call, passing imageRect as a
            // nullable value rather than by ref.
            DeviceContextExtensions.DrawImage(
                dc, imageRaw,
                (RectFloat)targetRect, ((RectFloat?)imageRect), interpolationMode, compositeMode);
        }

        /// <summary>
        /// Builds two points from the coordinates, (x0, y0) and (x1, y1), and delegates to the
        /// point overload.
        /// </summary>
        public static void DrawLine(
            this IDrawingContext dc, double x0, double y0, double x1, double y1,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawLine(dc, new Point2Double(x0, y0), new Point2Double(x1, y1), brush, thickness, strokeStyle);
        }

        public static void DrawLine(
            this IDrawingContext dc, Point2Double pt0, Point2Double pt1,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            // The brush is required and the stroke style is optional; both points are narrowed to
            // float just before the call.
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(strokeStyle);
            dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushRaw, (float)thickness, strokeStyleRaw);
        }

        public static void DrawLine(
            this IDrawingContext dc, double x0, double y0, double x1, double y1,
            IPenProvider pen)
        {
            DrawLine(dc, new Point2Double(x0, y0), new Point2Double(x1, y1), pen);
        }

        /// <summary>
        /// Same early return as the other pen overloads: a null pen brush means no line is drawn.
        /// </summary>
        public static void DrawLine(
            this IDrawingContext dc, Point2Double pt0, Point2Double pt1,
            IPenProvider pen)
        {
            var brushRaw = dc.SafeGetCachedOrCreateResource(pen.Brush);
            if (brushRaw is null)
            {
                return;
            }

            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(pen.StrokeStyle);
            var thickness = pen.StrokeWidth;
            dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushRaw, thickness, strokeStyleRaw);
        }

        /// <summary>
        /// Builds a RectDouble from position and size, for example (10, 20, 30, 40) for x 10, y 20,
        /// width 30, height 40, and delegates to the rectangle overload.
        /// </summary>
        public static void DrawRectangle(
            this IDrawingContext dc, double x, double y, double width, double height,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawRectangle(dc, new RectDouble(x, y, width, height), brush, thickness, strokeStyle);
        }

        /// <summary>
        /// Combines a location and a size into one rectangle before delegating.
        /// </summary>
        public static void DrawRectangle(
            this IDrawingContext dc, Point2Double location, SizeDouble size,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawRectangle(dc, new RectDouble(location, size), brush, thickness, strokeStyle);
        }

        /// <summary>
        /// Single place where brush-based rectangle outlines are resolved and narrowed to
        /// RectFloat.
        /// </summary>
        public static void DrawRectangle(this IDrawingContext dc, RectDouble rect,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(strokeStyle);
            dc.DrawRectangle((RectFloat)rect, brushRaw, (float)thickness, strokeStyleRaw);
        }

        /// <summary>
        /// Both coordinate forms of the pen rectangle build a RectDouble and end in the pen
        /// rectangle overload below.
        /// </summary>
        public static void DrawRectangle(
            this IDrawingContext dc, double x, double y, double width, double height,
            IPenProvider pen)
        {
            DrawRectangle(dc, new RectDouble(x, y, width, height), pen);
        }

        public static void DrawRectangle(
            this IDrawingContext dc, Point2Double location, SizeDouble size,
            IPenProvider pen)
        {
            DrawRectangle(dc, new RectDouble(location, size), pen);
        }

        /// <summary>
        /// Returns before resolving the stroke style when the pen's brush resolves to null.
        /// </summary>
        public static void DrawRectangle(this IDrawingContext dc, RectDouble rect,
            IPenProvider pen)
        {
            var brushRaw = dc.SafeGetCachedOrCreateResource(pen.Brush);
            if (brushRaw is null)
            {
                return;
            }

            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(pen.StrokeStyle);
            var thickness = pen.StrokeWidth;
            dc.DrawRectangle((RectFloat)rect, brushRaw, thickness, strokeStyleRaw);
        }

        public static void DrawRoundedRectangle(
            this IDrawingContext dc, RoundedRectDouble rect,
            IResourceProvider<IDeviceBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(strokeStyle);
            // The conversion result is stored in a local so it can be passed by ref to the
            // underlying call.
            RoundedRect roundedRect = (RoundedRect)rect;
            dc.DrawRoundedRectangle(ref roundedRect, brushRaw, (float)thickness, strokeStyleRaw);
        }

        /// <summary>
        /// Pen variant of the rounded rectangle outline; it skips drawing when the pen's brush
        /// resolves to null.
        /// </summary>
        public static void DrawRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect,
            IPenProvider pen)
        {
            var brushRaw = dc.SafeGetCachedOrCreateResource(pen.Brush);
            if (brushRaw is null)
            {
                return;
            }

            var strokeStyleRaw = dc.SafeGetCachedOrCreateResource(pen.StrokeStyle);
            var thickness = pen.StrokeWidth;
            RoundedRect roundedRect = (RoundedRect)rect;
            dc.DrawRoundedRectangle(ref roundedRect, brushRaw, thickness, strokeStyleRaw);
        }

        /// <summary>
        /// Wraps the origin coordinates in a point and delegates, keeping the same draw options.
        /// </summary>
        public static void DrawTextLayout(
            this IDrawingContext dc, double originX, double originY, IResourceProvider<PaintDotNet.DirectWrite.ITextLayout> textLayout,
            IResourceProvider<IDeviceBrush> defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            dc.DrawTextLayout(new Point2Double(originX, originY), textLayout, defaultFillBrush, options);
        }

        public static void DrawTextLayout(
            this IDrawingContext dc, Point2Double origin, IResourceProvider<PaintDotNet.DirectWrite.ITextLayout> textLayout,
            IResourceProvider<IDeviceBrush> defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            // Both the text layout and the default fill brush are required; the origin is narrowed
            // to float for the call.
            var textLayoutRaw = dc.GetCachedOrCreateResource(textLayout);
            var defaultFillBrushRaw = dc.GetCachedOrCreateResource(defaultFillBrush);
            dc.DrawTextLayout((Point2Float)origin, textLayoutRaw, defaultFillBrushRaw, options);
        }

        /// <summary>
        /// Builds the ellipse from center and radii and delegates to the struct overload.
        /// </summary>
        public static void FillEllipse(
            this IDrawingContext dc,
            double centerX, double centerY, double radiusX, double radiusY,
            IResourceProvider<IDeviceBrush> brush)
        {
            FillEllipse(dc, new EllipseDouble(centerX, centerY, radiusX, radiusY), brush);
        }

        /// <summary>
        /// Fills use only a brush, so there is no thickness, stroke style or pen variant.
        /// </summary>
        public static void FillEllipse(this IDrawingContext dc, EllipseDouble ellipse,
            IResourceProvider<IDeviceBrush> brush)
        {
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            dc.FillEllipse((Ellipse)ellipse, brushRaw);
        }

        /// <summary>
        /// Geometry and brush are required; opacityBrush may be null and is resolved with the
        /// null-tolerant call.
        /// </summary>
        public static void FillGeometry(
            this IDrawingContext dc, IResourceProvider<IGeometry> geometry,
            IResourceProvider<IDeviceBrush> brush, IResourceProvider<IDeviceBrush>? opacityBrush = null)
        {
            var geometryRaw = dc.GetCachedOrCreateResource(geometry);
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            var opacityBrushRaw = dc.SafeGetCachedOrCreateResource(opacityBrush);
            dc.FillGeometry(geometryRaw, brushRaw, opacityBrushRaw);
        }

        /// <summary>
        /// Fills a mesh with a brush, both resolved as required resources.
        /// </summary>
        public static void FillMesh(
            this IDrawingContext dc, IResourceProvider<IDeviceMesh> mesh,
            IResourceProvider<IDeviceBrush> brush)
        {
            var meshRaw = dc.GetCachedOrCreateResource(mesh);
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            dc.FillMesh(meshRaw, brushRaw);
        }

        public static void FillOpacityMask(
            this IDrawingContext dc, IResourceProvider<IDeviceBitmap> opacityMask,
            IResourceProvider<IDeviceBrush> brush, RectDouble? dstRect = default, RectDouble? srcRect = default)
        {
            var opacityMaskRaw = dc.GetCachedOrCreateResource(opacityMask);
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            // Both rectangles are held in locals because the underlying call takes them by ref; a
            // null argument stays null.
            RectFloat? dstRectFloat = (RectFloat?)dstRect;
            RectFloat? srcRectFloat = (RectFloat?)srcRect;
            dc.FillOpacityMask(
                opacityMaskRaw, brushRaw,
                ref dstRectFloat, ref srcRectFloat);
        }

        /// <summary>
        /// Builds a RectDouble from the four numbers and delegates to the rectangle fill overload.
        /// </summary>
        public static void FillRectangle(
            this IDrawingContext dc, double x, double y, double width, double height,
            IResourceProvider<IDeviceBrush> brush)
        {
            FillRectangle(dc, new RectDouble(x, y, width, height), brush);
        }

        /// <summary>
        /// Combines location and size, then delegates to the rectangle fill overload.
        /// </summary>
        public static void FillRectangle(
            this IDrawingContext dc, Point2Double location, SizeDouble size,
            IResourceProvider<IDeviceBrush> brush)
        {
            FillRectangle(dc, new RectDouble(location, size), brush);
        }

        /// <summary>
        /// The brush is resolved and the rectangle narrowed here for every coordinate form of
        /// FillRectangle.
        /// </summary>
        public static void FillRectangle(this IDrawingContext dc, RectDouble rect,
            IResourceProvider<IDeviceBrush> brush)
        {
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            dc.FillRectangle((RectFloat)rect, brushRaw);
        }

        public static void FillRoundedRectangle(
            this IDrawingContext dc, RoundedRectDouble rect,
            IResourceProvider<IDeviceBrush> brush)
        {
            var brushRaw = dc.GetCachedOrCreateResource(brush);
            // Stored in a local because the underlying fill takes the rounded rectangle by ref.
            RoundedRect roundedRect = (RoundedRect)rect;
            dc.FillRoundedRectangle(ref roundedRect, brushRaw);
        }

        /// <summary>
        /// Returns the image's bounds as the context's own GetImageLocalBounds reports them for the
        /// resolved image, already in float form.
        /// </summary>
        public static RectFloat GetImageLocalBounds(this IDrawingContext dc, IResourceProvider<IDeviceImage> image)
        {
            var imageRaw = dc.GetCachedOrCreateResource(image);
            return dc.GetImageLocalBounds(imageRaw);
        }

        /// <summary>
        /// Same resolution as GetImageLocalBounds, but the result comes from the context's
        /// world-bounds query.
        /// </summary>
        public static RectFloat GetImageWorldBounds(this IDrawingContext dc, IResourceProvider<IDeviceImage> image)
        {
            var imageRaw = dc.GetCachedOrCreateResource(image);
            return dc.GetImageWorldBounds(imageRaw);
        }

        /// <summary>
        /// Forwards to DeviceContextExtensions and returns its pair of integer rectangles
        /// unchanged.
        /// </summary>
        public static (RectInt32 Bounds, RectInt32 Measures) GetImageLocalMeasurements(this IDrawingContext dc, IResourceProvider<IDeviceImage> image)
        {
            var imageRaw = dc.GetCachedOrCreateResource(image);
            return DeviceContextExtensions.GetImageLocalMeasurements(dc, imageRaw);
        }

        /// <summary>
        /// Opens a layer and returns nothing, so ending it is left to the caller; UseLayer below
        /// gives a scope object instead.
        /// </summary>
        public static void PushLayer(
            this IDrawingContext dc, RectDouble? contentBounds = default, IResourceProvider<IGeometry>? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive, Matrix3x2Double? maskTransform = default, double opacity = 1.0, IResourceProvider<IDeviceBrush>? opacityBrush = null,
            LayerOptions layerOptions = LayerOptions.None)
        {
            // Mask geometry and opacity brush are both optional, so either may resolve to null and
            // is passed on as null.
            var geometricMaskRaw = dc.SafeGetCachedOrCreateResource(geometricMask);
            var opacityBrushRaw = dc.SafeGetCachedOrCreateResource(opacityBrush);
            // Nullable casts keep null for an omitted content bound or mask transform; the locals
            // exist because LayerParameters takes them by ref.
            RectFloat? contentBoundsFloat = (RectFloat?)contentBounds;
            Matrix3x2Float? maskTransformFloat = (Matrix3x2Float?)maskTransform;
            // Opacity is narrowed to float here; the default 1.0 becomes 1.0f.
            LayerParameters parameters = new(
                ref contentBoundsFloat, geometricMaskRaw, maskAntialiasMode,
                ref maskTransformFloat, (float)opacity, opacityBrushRaw, layerOptions);
            // The second argument, the layer resource, is always null from this method.
            dc.PushLayer(ref parameters, null);
        }

        // "using" syntax will end the layer, e.g.:
        // using var layerScope = dc.UseLayer();
        public static PushLayerScope UseLayer(
            this IDrawingContext dc, RectDouble? contentBounds = default, IResourceProvider<IGeometry>? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive, Matrix3x2Double? maskTransform = default, double opacity = 1.0, IResourceProvider<IDeviceBrush>? opacityBrush = null,
            LayerOptions layerOptions = LayerOptions.None)
        {
            // Resolves and converts the layer arguments in the same way as PushLayer, but passes
            // them to DeviceContextExtensions.UseLayer by in reference instead of building
            // LayerParameters here.
            var geometricMaskRaw = dc.SafeGetCachedOrCreateResource(geometricMask);
            var opacityBrushRaw = dc.SafeGetCachedOrCreateResource(opacityBrush);
            RectFloat? contentBoundsFloat = (RectFloat?)contentBounds;
            Matrix3x2Float? maskTransformFloat = (Matrix3x2Float?)maskTransform;
            // The returned scope comes straight from DeviceContextExtensions.UseLayer, with null
            // again passed as the final layer argument.
            return DeviceContextExtensions.UseLayer(
                dc, in contentBoundsFloat, geometricMaskRaw, maskAntialiasMode,
                in maskTransformFloat, (float)opacity, opacityBrushRaw, layerOptions,
                null);
        }
    }
}
