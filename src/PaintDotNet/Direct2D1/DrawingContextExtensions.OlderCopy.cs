/*
 * Bridges double-precision geometry and resource providers to an IDrawingContext, whose own draw,
 * fill and layer methods take float values and realized device resources. Each method asks its
 * providers for the resource tied to dc through GetCachedOrCreateResource or its Safe variant,
 * converts doubles to floats, and forwards everything in one call. Overloads taking loose
 * coordinates only build an EllipseDouble, RectDouble or Point2Double and delegate to the overload
 * taking that struct. Pen overloads read brush, stroke style and width from an IPenProvider and
 * stop before drawing when the brush resolves to null. No state is kept between calls.
 */
using System.Drawing;
using PaintDotNet;
using PaintDotNet.ObjectModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Stateless extension methods; every call must pass the same dc whose resources it resolves,
    /// because each provider is asked for its resource against that context.
    /// </summary>
    internal static class DrawingContextExtensions
    {
        /// <summary>
        /// Optional rectangles and transform left null stay null all the way to the device call, so
        /// its own defaults apply instead of any value invented here.
        /// </summary>
        public static void DrawBitmap(
            this IDrawingContext dc,
            IResourceProvider<IDeviceBitmap> bitmap,
            RectDouble? dstRect = null,
            double opacity = 1,
            InterpolationMode mode = InterpolationMode.Linear,
            RectDouble? srcRect = null,
            Matrix4x4Double? perspectiveTransform = null)
        {
            // The bitmap provider is resolved against dc, so the device call receives a bitmap for
            // the context that draws it.
            var bitmapResource = bitmap.GetCachedOrCreateResource(dc);

            // Each nullable argument is tested before conversion: casting a null RectDouble?
            // straight to RectFloat would read its missing value and throw, so null passes through
            // as null. Opacity 0.5 becomes 0.5f; values beyond float precision are rounded.
            dc.DrawBitmap(
                bitmapResource,
                dstRect == null ? null : (RectFloat)dstRect,
                (float)opacity,
                mode,
                srcRect == null ? null : (RectFloat)srcRect,
                perspectiveTransform == null ? null : (Matrix4x4Float)perspectiveTransform);
        }

        /// <summary>
        /// Convenience form: the four doubles become an EllipseDouble in the order given and the
        /// struct overload does the work.
        /// </summary>
        public static void DrawEllipse(this IDrawingContext dc, double centerX, double centerY, double radiusX, double radiusY, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawEllipse(dc, new EllipseDouble(centerX, centerY, radiusX, radiusY), brush, thickness, strokeStyle);
        }

        public static void DrawEllipse(this IDrawingContext dc, EllipseDouble ellipse, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);
            // The stroke style is optional and defaults to null, so it goes through the Safe
            // variant, and its result is passed on as it comes.
            var strokeStyleResource = strokeStyle.SafeGetCachedOrCreateResource(dc);

            // The ellipse and thickness are narrowed to float here, the only point where precision
            // is lost; a thickness of 2.0 arrives as 2.0f.
            dc.DrawEllipse((EllipseFloat)ellipse, brushResource, (float)thickness, strokeStyleResource);
        }

        public static void DrawEllipse(this IDrawingContext dc, double centerX, double centerY, double radiusX, double radiusY, IPenProvider pen)
        {
            DrawEllipse(dc, new EllipseDouble(centerX, centerY, radiusX, radiusY), pen);
        }

        /// <summary>
        /// Pen form: brush, stroke style and width all come from the pen instead of separate
        /// arguments.
        /// </summary>
        public static void DrawEllipse(this IDrawingContext dc, EllipseDouble ellipse, IPenProvider pen)
        {
            var brushResource = pen.Brush.SafeGetCachedOrCreateResource(dc);

            // A pen whose brush resolves to null draws nothing; returning here also skips
            // resolving its stroke style.
            if (brushResource is null)
            {
                return;
            }

            var strokeStyleResource = pen.StrokeStyle.SafeGetCachedOrCreateResource(dc);
            // StrokeWidth is passed on unconverted, unlike the double thickness of the brush
            // overloads.
            var thickness = pen.StrokeWidth;

            dc.DrawEllipse((EllipseFloat)ellipse, brushResource, thickness, strokeStyleResource);
        }

        /// <summary>
        /// Geometry and brush are required and resolved directly; only the stroke style may be left
        /// out.
        /// </summary>
        public static void DrawGeometry(this IDrawingContext dc, IResourceProvider<IGeometry> geometry, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var geometryResource = geometry.GetCachedOrCreateResource(dc);
            var brushResource = brush.GetCachedOrCreateResource(dc);
            var strokeStyleResource = strokeStyle.SafeGetCachedOrCreateResource(dc);

            dc.DrawGeometry(geometryResource, brushResource, (float)thickness, strokeStyleResource);
        }

        public static void DrawGeometry(this IDrawingContext dc, IResourceProvider<IGeometry> geometry, IPenProvider pen)
        {
            var brushResource = pen.Brush.SafeGetCachedOrCreateResource(dc);

            if (brushResource is null)
            {
                return;
            }

            var strokeStyleResource = pen.StrokeStyle.SafeGetCachedOrCreateResource(dc);
            var thickness = pen.StrokeWidth;

            // The geometry is resolved only after the brush check, so a pen without a brush never
            // causes the geometry resource to be fetched.
            var geometryResource = geometry.GetCachedOrCreateResource(dc);

            dc.DrawGeometry(geometryResource, brushResource, thickness, strokeStyleResource);
        }

        /// <summary>
        /// Places the image at an optional offset; a null offset or image rectangle passes through
        /// as null, leaving the choice to the device call.
        /// </summary>
        public static void DrawImage(
            this IDrawingContext dc,
            IResourceProvider<IDeviceImage> image,
            Point2Double? targetOffset = null,
            RectDouble? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            var imageResource = image.GetCachedOrCreateResource(dc);

            dc.DrawImage(
                imageResource,
                targetOffset == null ? null : (Point2Float)targetOffset,
                imageRect == null ? null : (RectFloat)imageRect,
                interpolationMode,
                compositeMode);
        }

        /// <summary>
        /// Unlike the overload above, the target is a required rectangle rather than an offset, so
        /// the image is drawn into that area.
        /// </summary>
        public static void DrawImage(
            this IDrawingContext dc,
            IResourceProvider<IDeviceImage> image,
            RectDouble targetRect,
            RectDouble? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            var imageResource = image.GetCachedOrCreateResource(dc);

            // Called through its class name so the call binds to that class's overload taking a
            // float rectangle instead of being chosen among the extension methods named DrawImage
            // in this class.
            DeviceContextExtensions.DrawImage(
                dc,
                imageResource,
                (RectFloat)targetRect,
                imageRect == null ? null : (RectFloat)imageRect,
                interpolationMode,
                compositeMode);
        }

        /// <summary>
        /// Convenience form: (x0, y0) and (x1, y1) become the two end points, in that order.
        /// </summary>
        public static void DrawLine(this IDrawingContext dc, double x0, double y0, double x1, double y1, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawLine(dc, new Point2Double(x0, y0), new Point2Double(x1, y1), brush, thickness, strokeStyle);
        }

        public static void DrawLine(this IDrawingContext dc, Point2Double pt0, Point2Double pt1, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);
            var strokeStyleResource = strokeStyle.SafeGetCachedOrCreateResource(dc);

            dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushResource, (float)thickness, strokeStyleResource);
        }

        public static void DrawLine(this IDrawingContext dc, double x0, double y0, double x1, double y1, IPenProvider pen)
        {
            DrawLine(dc, new Point2Double(x0, y0), new Point2Double(x1, y1), pen);
        }

        /// <summary>
        /// Same early return as the other pen overloads: no brush, no line.
        /// </summary>
        public static void DrawLine(this IDrawingContext dc, Point2Double pt0, Point2Double pt1, IPenProvider pen)
        {
            var brushResource = pen.Brush.SafeGetCachedOrCreateResource(dc);

            if (brushResource is null)
            {
                return;
            }

            var strokeStyleResource = pen.StrokeStyle.SafeGetCachedOrCreateResource(dc);
            var thickness = pen.StrokeWidth;

            // Both end points are narrowed to float separately; a point at (0.25, 3) arrives as
            // (0.25f, 3f).
            dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushResource, thickness, strokeStyleResource);
        }

        /// <summary>
        /// Despite the Draw name, the mesh is filled with the brush through FillMesh; no stroke is
        /// involved.
        /// </summary>
        public static void DrawMesh(this IDrawingContext dc, IResourceProvider<IMesh> mesh, IResourceProvider<IBrush> brush)
        {
            var meshResource = mesh.GetCachedOrCreateResource(dc);
            var brushResource = brush.GetCachedOrCreateResource(dc);

            dc.FillMesh(meshResource, brushResource);
        }

        /// <summary>
        /// The four doubles become a RectDouble built from x, y, width and height in the order
        /// given, then the struct overload runs.
        /// </summary>
        public static void DrawRectangle(this IDrawingContext dc, double x, double y, double width, double height, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawRectangle(dc, new RectDouble(x, y, width, height), brush, thickness, strokeStyle);
        }

        /// <summary>
        /// Location and size are combined into one RectDouble before delegating.
        /// </summary>
        public static void DrawRectangle(this IDrawingContext dc, Point2Double location, SizeDouble size, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            DrawRectangle(dc, new RectDouble(location, size), brush, thickness, strokeStyle);
        }

        public static void DrawRectangle(this IDrawingContext dc, RectDouble rect, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);
            var strokeStyleResource = strokeStyle.SafeGetCachedOrCreateResource(dc);

            dc.DrawRectangle((RectFloat)rect, brushResource, (float)thickness, strokeStyleResource);
        }

        public static void DrawRectangle(this IDrawingContext dc, double x, double y, double width, double height, IPenProvider pen)
        {
            DrawRectangle(dc, new RectDouble(x, y, width, height), pen);
        }

        public static void DrawRectangle(this IDrawingContext dc, Point2Double location, SizeDouble size, IPenProvider pen)
        {
            DrawRectangle(dc, new RectDouble(location, size), pen);
        }

        /// <summary>
        /// All loose-coordinate pen forms of DrawRectangle end here, so the null-brush check lives
        /// in one place for them.
        /// </summary>
        public static void DrawRectangle(this IDrawingContext dc, RectDouble rect, IPenProvider pen)
        {
            var brushResource = pen.Brush.SafeGetCachedOrCreateResource(dc);

            if (brushResource is null)
            {
                return;
            }

            var strokeStyleResource = pen.StrokeStyle.SafeGetCachedOrCreateResource(dc);
            var thickness = pen.StrokeWidth;

            dc.DrawRectangle((RectFloat)rect, brushResource, thickness, strokeStyleResource);
        }

        /// <summary>
        /// Rounded rectangles are converted as a whole, corner radii included, to RoundedRectFloat.
        /// </summary>
        public static void DrawRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect, IResourceProvider<IBrush> brush, double thickness, IResourceProvider<IStrokeStyle>? strokeStyle = null)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);
            var strokeStyleResource = strokeStyle.SafeGetCachedOrCreateResource(dc);

            dc.DrawRoundedRectangle((RoundedRectFloat)rect, brushResource, (float)thickness, strokeStyleResource);
        }

        public static void DrawRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect, IPenProvider pen)
        {
            var brushResource = pen.Brush.SafeGetCachedOrCreateResource(dc);

            if (brushResource is null)
            {
                return;
            }

            var strokeStyleResource = pen.StrokeStyle.SafeGetCachedOrCreateResource(dc);
            var thickness = pen.StrokeWidth;

            dc.DrawRoundedRectangle((RoundedRectFloat)rect, brushResource, thickness, strokeStyleResource);
        }

        /// <summary>
        /// The origin is built from originX and originY, then the point overload runs with the same
        /// options.
        /// </summary>
        public static void DrawTextLayout(this IDrawingContext dc, double originX, double originY, IResourceProvider<ITextLayout> textLayout, IResourceProvider<IBrush> defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            DrawTextLayout(dc, new Point2Double(originX, originY), textLayout, defaultForegroundBrush, options);
        }

        public static void DrawTextLayout(this IDrawingContext dc, Point2Double origin, IResourceProvider<ITextLayout> textLayout, IResourceProvider<IBrush> defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            // Layout and default brush are both required; the brush is the foreground used where
            // the layout sets none of its own.
            var textLayoutResource = textLayout.GetCachedOrCreateResource(dc);
            var defaultForegroundBrushResource = defaultForegroundBrush.GetCachedOrCreateResource(dc);
            // Options default to EnableColorFont, and any value the caller gives is forwarded as
            // is.
            dc.DrawTextLayout((Point2Float)origin, textLayoutResource, defaultForegroundBrushResource, options);
        }

        public static void FillEllipse(this IDrawingContext dc, double centerX, double centerY, double radiusX, double radiusY, IResourceProvider<IBrush> brush)
        {
            FillEllipse(dc, new EllipseDouble(centerX, centerY, radiusX, radiusY), brush);
        }

        /// <summary>
        /// Fill forms take no thickness or stroke style, only the shape and one brush.
        /// </summary>
        public static void FillEllipse(this IDrawingContext dc, EllipseDouble ellipse, IResourceProvider<IBrush> brush)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);

            dc.FillEllipse((EllipseFloat)ellipse, brushResource);
        }

        public static void FillGeometry(this IDrawingContext dc, IResourceProvider<IGeometry> geometry, IResourceProvider<IBrush> brush, IResourceProvider<IBrush>? opacityBrush = null)
        {
            var geometryResource = geometry.GetCachedOrCreateResource(dc);
            var brushResource = brush.GetCachedOrCreateResource(dc);
            // The opacity brush is optional and goes through the Safe variant; its result reaches
            // FillGeometry unchanged.
            var opacityBrushResource = opacityBrush.SafeGetCachedOrCreateResource(dc);

            dc.FillGeometry(geometryResource, brushResource, opacityBrushResource);
        }

        /// <summary>
        /// This form forwards an explicit OpacityMaskContent; the overload below omits it and lets
        /// the device call's own overload decide.
        /// </summary>
        public static void FillOpacityMask(
            this IDrawingContext dc,
            IResourceProvider<IDeviceBitmap> opacityMask,
            IResourceProvider<IBrush> brush,
            OpacityMaskContent content,
            RectDouble? dstRect = null,
            RectDouble? srcRect = null)
        {
            var opacityMaskResource = opacityMask.GetCachedOrCreateResource(dc);
            var brushResource = brush.GetCachedOrCreateResource(dc);

            // Both optional rectangles keep null as null, the same guarded conversion as in
            // DrawBitmap.
            dc.FillOpacityMask(
                opacityMaskResource,
                brushResource,
                content,
                dstRect == null ? null : (RectFloat)dstRect,
                srcRect == null ? null : (RectFloat)srcRect);
        }

        public static void FillOpacityMask(
            this IDrawingContext dc,
            IResourceProvider<IDeviceBitmap> opacityMask,
            IResourceProvider<IBrush> brush,
            RectDouble? dstRect = null,
            RectDouble? srcRect = null)
        {
            var opacityMaskResource = opacityMask.GetCachedOrCreateResource(dc);
            var brushResource = brush.GetCachedOrCreateResource(dc);

            dc.FillOpacityMask(
                opacityMaskResource,
                brushResource,
                dstRect == null ? null : (RectFloat)dstRect,
                srcRect == null ? null : (RectFloat)srcRect);
        }

        public static void FillRectangle(this IDrawingContext dc, double x, double y, double width, double height, IResourceProvider<IBrush> brush)
        {
            FillRectangle(dc, new RectDouble(x, y, width, height), brush);
        }

        public static void FillRectangle(this IDrawingContext dc, Point2Double location, SizeDouble size, IResourceProvider<IBrush> brush)
        {
            FillRectangle(dc, new RectDouble(location, size), brush);
        }

        /// <summary>
        /// All FillRectangle forms converge here, where the rectangle is narrowed to RectFloat.
        /// </summary>
        public static void FillRectangle(this IDrawingContext dc, RectDouble rect, IResourceProvider<IBrush> brush)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);

            dc.FillRectangle((RectFloat)rect, brushResource);
        }

        public static void FillRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect, IResourceProvider<IBrush> brush)
        {
            var brushResource = brush.GetCachedOrCreateResource(dc);

            dc.FillRoundedRectangle((RoundedRectFloat)rect, brushResource);
        }

        /// <summary>
        /// Takes already-built LayerParameters1, so nothing is resolved or converted here.
        /// </summary>
        public static void PushLayer(
            this IDrawingContext dc,
            LayerParameters1 layerParameters)
        {
            // The cast gives the null a type, so the call binds to the PushLayer overload whose
            // first parameter is a layer; without it a bare null could match more than one
            // overload.
            dc.PushLayer((ILayer?)null, layerParameters);
        }

        /// <summary>
        /// Every argument is optional; with none given, the layer has no content bounds, mask or
        /// opacity brush, opacity 1.0 and per-primitive mask antialiasing.
        /// </summary>
        public static void PushLayer(
            this IDrawingContext dc,
            RectDouble? contentBounds = null,
            IResourceProvider<IGeometry>? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
            Matrix3x2Double? maskTransform = null,
            double opacity = 1.0,
            IResourceProvider<IBrush>? opacityBrush = null,
            LayerOptions layerOptions = LayerOptions.None)
        {
            var geometricMaskResource = geometricMask.SafeGetCachedOrCreateResource(dc);
            var opacityBrushResource = opacityBrush.SafeGetCachedOrCreateResource(dc);

            // The double values are narrowed here: an opacity of 0.75 becomes 0.75f, and null
            // bounds or mask transform stay null inside the LayerParameters.
            dc.PushLayer(
                (ILayer?)null,
                new LayerParameters(
                    contentBounds == null ? null : (RectFloat)contentBounds,
                    geometricMaskResource,
                    maskAntialiasMode,
                    maskTransform == null ? null : (Matrix3x2Float)maskTransform,
                    (float)opacity,
                    opacityBrushResource,
                    layerOptions));
        }

        /// <summary>
        /// Same parameters and conversions as PushLayer, but it returns the PushLayerScope built by
        /// RenderTargetExtensions.UseLayer, which the caller then holds.
        /// </summary>
        public static PushLayerScope UseLayer(
            this IDrawingContext dc,
            RectDouble? contentBounds = null,
            IResourceProvider<IGeometry>? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
            Matrix3x2Double? maskTransform = null,
            double opacity = 1.0,
            IResourceProvider<IBrush>? opacityBrush = null,
            LayerOptions layerOptions = LayerOptions.None)
        {
            var geometricMaskResource = geometricMask.SafeGetCachedOrCreateResource(dc);
            var opacityBrushResource = opacityBrush.SafeGetCachedOrCreateResource(dc);

            // Called through its class name so it binds to RenderTargetExtensions' float-based
            // UseLayer instead of resolving back to this overload.
            return RenderTargetExtensions.UseLayer(
                dc,
                contentBounds == null ? null : (RectFloat)contentBounds,
                geometricMaskResource,
                maskAntialiasMode,
                maskTransform == null ? null : (Matrix3x2Float)maskTransform,
                (float)opacity,
                opacityBrushResource,
                layerOptions);
        }
    }
}
