/*
 * Extension methods on IDrawingContext that turn double-precision shapes and resource descriptions
 * into the float-based calls and device resources the context draws with, plus disposable scopes
 * that change one piece of context state and put it back. The Source-taking draw and fill methods
 * look up or create the matching device brush, geometry, bitmap, layer or text layout through the
 * context's resource cache. They then narrow doubles to floats and forward to the context's own
 * method. Pen overloads take brush, stroke style and width from the pen, and draw nothing when the
 * pen gives no brush. The Use* methods return scopes, mostly structs, whose constructor changes
 * the transform, clip, antialias mode, layer, drawing state or text rendering mode and whose
 * Dispose undoes that change once; nest them in using blocks so they are disposed in reverse
 * order, because each restores only what it saved or pops what it pushed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D.Proxies;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Provides so-called "convenience" Draw*() methods for <see cref="IDrawingContext"/>.
    /// These use <see cref="IGeometrySource"/> instead of <see cref="IGeometry"/> and require
    /// you to specify a <see cref="IBrushSource"/>, which results in less explicit resource
    /// management. <see cref="IDrawingContext"/> maintains a resource cache so you can always call
    /// <see cref="ResourceCacheExtensions.GetCachedOrCreateResource{T}"/> to load/lookup a
    /// resource by value, and for <see cref="IDisposable"/> resources they remain valid until the drawing
    /// context itself is disposed.
    /// </summary>
    /// <remarks>
    /// Using these methods instead of their non-extension counterparts can incur noticeable
    /// overhead, as lookups are necessary for resolving <see cref="IGeometrySource"/> and
    /// <see cref="IBrushSource"/> (and for the methods that use them). So it is advised that you
    /// opt for the explicit versions of these methods (the ones from DrawingContext) where
    /// rendering speed is of utmost importance.
    /// </remarks>
    public static class DrawingContextExtensions
    {
        /// <summary>
        /// Default for every transform helper below: with Prepend, UseTransformMultiply puts the
        /// new matrix on the left (tx * oldTx); with Append it goes on the right.
        /// </summary>
        private const MatrixMultiplyOrder defaultMatrixMultiplyOrder = MatrixMultiplyOrder.Prepend;
        /// <summary>
        /// Default stroke width for the float overloads with an optional strokeWidth.
        /// DrawFocusRectangle also uses it, so the focus border is one unit wide.
        /// </summary>
        private const float defaultStrokeWidth = 1.0f;

        /// <summary>
        /// Resolves the bitmap source to a cached device bitmap, then narrows every double argument
        /// to float. The nullable rectangles go through lifted conversions, so a null dstRect or
        /// srcRect stays null and the context's own default applies.
        /// </summary>
        public static void DrawBitmap(this IDrawingContext dc, IDeviceBitmapSource bitmap, RectDouble? dstRect = null, double opacity = 1, BitmapInterpolationMode mode = BitmapInterpolationMode.Linear, RectDouble? srcRect = null)
        {
            IDeviceBitmap resource = dc.GetCachedOrCreateResource<IDeviceBitmap>(bitmap);
            dc.DrawBitmap(resource, (RectFloat?)dstRect, (float)opacity, mode, (RectFloat?)srcRect);
        }

        /// <summary>
        /// A circle is drawn as an ellipse whose two radii both equal radius, using the
        /// brush-source overload below.
        /// </summary>
        public static void DrawCircle(this IDrawingContext dc, Point2Double center, double radius, IBrushSource brush, double thickness)
        {
            dc.DrawEllipse(new EllipseDouble(center, radius), brush, thickness);
        }

        /// <summary>
        /// Same as the brush overload but stroked with the pen, so it inherits the pen overload's
        /// early return when the pen gives no brush.
        /// </summary>
        public static void DrawCircle(this IDrawingContext dc, Point2Double center, double radius, IPen pen)
        {
            dc.DrawEllipse(new EllipseDouble(center, radius), pen);
        }

        public static void DrawEllipse(this IDrawingContext dc, EllipseDouble ellipse, IBrushSource brush, double thickness)
        {
            // The brush source is the cache key: repeated calls with an equal source get the same
            // device brush back instead of creating a new one.
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            dc.DrawEllipse((EllipseFloat)ellipse, brushResource, (float)thickness);
        }

        public static void DrawEllipse(this IDrawingContext dc, EllipseDouble ellipse, IPen pen)
        {
            // The pen supplies its own cached brush for this context. A null result means there is
            // nothing to stroke, so the method returns before creating a stroke style.
            IBrush brushResource = pen.GetCachedBrush(dc);
            if (brushResource is null)
            {
                return;
            }

            // The pen itself is passed as the key for the stroke-style lookup, so dash pattern,
            // caps and joins come from the pen rather than from a separate stroke-style source.
            IStrokeStyle strokeStyleResource = dc.GetCachedOrCreateResource(pen);
            float width = pen.StrokeWidth;
            dc.DrawEllipse((EllipseFloat)ellipse, brushResource, width, strokeStyleResource);
        }

        public static void DrawGeometry(this IDrawingContext dc, IGeometrySource geometry, IBrushSource brush, double thickness)
        {
            // Geometry and brush are both resolved through the cache before drawing; the thickness
            // is narrowed to float at the call.
            IGeometry geometryResource = dc.GetCachedOrCreateResource(geometry);
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            dc.DrawGeometry(geometryResource, brushResource, (float)thickness);
        }

        public static void DrawGeometry(this IDrawingContext dc, IGeometrySource geometry, IBrushSource brush, double thickness, IStrokeStyleSource strokeStyle)
        {
            IGeometry geometryResource = dc.GetCachedOrCreateResource(geometry);
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // The Safe lookup is used only for arguments that may be left out, here the stroke
            // style; the geometry and brush always go through the plain lookup.
            IStrokeStyle strokeStyleResource = dc.SafeGetCachedOrCreateResource(strokeStyle);
            dc.DrawGeometry(geometryResource, brushResource, (float)thickness, strokeStyleResource);
        }

        public static void DrawGeometry(this IDrawingContext dc, IGeometrySource geometry, IPen pen)
        {
            // Pen overload: the brush is checked first, so when it is null neither the geometry
            // nor the stroke style is looked up.
            IBrush brushResource = pen.GetCachedBrush(dc);
            if (brushResource is null)
            {
                return;
            }

            IGeometry geometryResource = dc.GetCachedOrCreateResource(geometry);
            IStrokeStyle strokeStyleResource = dc.GetCachedOrCreateResource(pen);
            // Width comes from pen.StrokeWidth, not from a thickness argument, so a pen fully
            // describes the stroke.
            dc.DrawGeometry(geometryResource, brushResource, pen.StrokeWidth, strokeStyleResource);
        }

        public static void DrawLine(this IDrawingContext dc, double x0, double y0, double x1, double y1, IBrushSource brush, double thickness)
        {
            // Builds the two end points from raw coordinates and forwards to the point-based
            // brush-source overload.
            dc.DrawLine(new Point2Double(x0, y0), new Point2Double(x1, y1), brush, thickness);
        }

        public static void DrawLine(this IDrawingContext dc, Point2Double pt0, Point2Double pt1, IBrushSource brush, double thickness)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // Both points and the thickness are narrowed from double to float here, right before
            // the device call.
            dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushResource, (float)thickness);
        }

        public static void DrawLine(this IDrawingContext dc, double x0, double y0, double x1, double y1, IPen pen)
        {
            // Coordinate form of the pen overload; it forwards to the point-based pen version,
            // which holds the null-brush check.
            dc.DrawLine(new Point2Double(x0, y0), new Point2Double(x1, y1), pen);
        }

        public static void DrawLine(this IDrawingContext dc, Point2Double pt0, Point2Double pt1, IPen pen)
        {
            // When the pen gives no brush the line is skipped silently rather than drawn with a
            // default brush.
            IBrush brushResource = pen.GetCachedBrush(dc);
            if (brushResource is null)
            {
                return;
            }

            IStrokeStyle strokeStyleResource = dc.GetCachedOrCreateResource(pen);
            // The cast narrows the pen width to float for the device call, as in the other pen
            // overloads.
            dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushResource, (float)pen.StrokeWidth, strokeStyleResource);
        }

        public static void DrawRectangle(this IDrawingContext dc, RectDouble rect, IBrushSource brush, double thickness)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // The double rectangle is converted to RectFloat at the call, so values beyond float
            // precision are rounded before drawing.
            dc.DrawRectangle((RectFloat)rect, brushResource, (float)thickness);
        }

        public static void DrawRectangle(this IDrawingContext dc, RectDouble rect, IPen pen)
        {
            // Same pattern as the other pen overloads: no brush means no drawing and no
            // stroke-style lookup.
            IBrush brushResource = pen.GetCachedBrush(dc);
            if (brushResource is null)
            {
                return;
            }

            IStrokeStyle strokeStyleResource = dc.GetCachedOrCreateResource(pen);
            dc.DrawRectangle((RectFloat)rect, brushResource, (float)pen.StrokeWidth, strokeStyleResource);
        }

        public static void DrawRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect, IBrushSource brush, double thickness)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // Rounded rectangle with a brush source; both corner radii travel inside the
            // RoundedRectDouble and are narrowed along with the bounds.
            dc.DrawRoundedRectangle((RoundedRectFloat)rect, brushResource, (float)thickness);
        }

        public static void DrawRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect, IPen pen)
        {
            // When the pen gives no brush, nothing is drawn.
            IBrush brushResource = pen.GetCachedBrush(dc);
            if (brushResource is null)
            {
                return;
            }

            IStrokeStyle strokeStyleResource = dc.GetCachedOrCreateResource(pen);
            dc.DrawRoundedRectangle((RoundedRectFloat)rect, brushResource, (float)pen.StrokeWidth, strokeStyleResource);
        }

        public static void DrawTextLayout(this IDrawingContext dc, double originX, double originY, ITextLayout textLayout, IBrushSource defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            // Coordinate form; forwards to the Point2Double overload that takes an already built
            // ITextLayout.
            dc.DrawTextLayout(new Point2Double(originX, originY), textLayout, defaultForegroundBrush, options);
        }

        public static void DrawTextLayout(this IDrawingContext dc, Point2Double origin, ITextLayout textLayout, IBrushSource defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            // Only the brush goes through the cache here; the text layout is already a device
            // object and is passed unchanged.
            IBrush brush = dc.GetCachedOrCreateResource(defaultForegroundBrush);
            dc.DrawTextLayout((Point2Float)origin, textLayout, brush, options);
        }

        public static void DrawTextLayout(this IDrawingContext dc, double originX, double originY, ITextLayoutSource textLayout, IBrushSource defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            // Coordinate form of the ITextLayoutSource overload.
            dc.DrawTextLayout(new Point2Double(originX, originY), textLayout, defaultForegroundBrush, options);
        }

        public static void DrawTextLayout(this IDrawingContext dc, Point2Double origin, ITextLayoutSource textLayout, IBrushSource defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            // Here the text layout is also a source, so it is looked up or created in the cache
            // along with the brush before drawing.
            ITextLayout textLayoutRes = dc.GetCachedOrCreateResource(textLayout);
            IBrush brushRes = dc.GetCachedOrCreateResource(defaultForegroundBrush);
            dc.DrawTextLayout((Point2Float)origin, textLayoutRes, brushRes, options);
        }

        public static void FillCircle(this IDrawingContext dc, double centerX, double centerY, double radius, IBrushSource brush)
        {
            // Coordinate form; forwards to the Point2Double FillCircle below.
            dc.FillCircle(new Point2Double(centerX, centerY), radius, brush);
        }

        public static void FillCircle(this IDrawingContext dc, Point2Double center, double radius, IBrushSource brush)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // Builds the float ellipse directly from the narrowed center and radius instead of
            // going through an EllipseDouble.
            dc.FillEllipse(new EllipseFloat((Point2Float)center, (float)radius), brushResource);
        }

        public static void FillEllipse(this IDrawingContext dc, EllipseDouble ellipse, IBrushSource brush)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // Fills the ellipse interior with the cached brush; no stroke is drawn.
            dc.FillEllipse((EllipseFloat)ellipse, brushResource);
        }

        public static void FillGeometry(this IDrawingContext dc, IGeometrySource geometry, IBrushSource brush, IBrushSource opacityBrush = null)
        {
            IGeometry geometryResource = dc.GetCachedOrCreateResource(geometry);
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // opacityBrush defaults to null, so it uses the Safe lookup; geometry and brush are
            // required and use the plain lookup.
            IBrush opacityBrushResource = dc.SafeGetCachedOrCreateResource(opacityBrush);
            dc.FillGeometry(geometryResource, brushResource, opacityBrushResource);
        }

        public static void FillOpacityMask(this IDrawingContext dc, IDeviceBitmapSource opacityMask, IBrushSource brush, OpacityMaskContent content = OpacityMaskContent.Graphics, RectDouble? dstRect = null, RectDouble? srcRect = null)
        {
            // The mask bitmap and the brush are both resolved through the cache; the content kind
            // defaults to Graphics and is passed through unchanged.
            IDeviceBitmap opacityMaskResource = dc.GetCachedOrCreateResource(opacityMask);
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            dc.FillOpacityMask(opacityMaskResource, brushResource, content, (RectFloat?)dstRect, (RectFloat?)srcRect);
        }

        public static void FillRectangle(this IDrawingContext dc, double x, double y, double width, double height, IBrushSource brush)
        {
            // Builds a RectDouble from position and size, then resolves the brush in the
            // RectDouble overload.
            dc.FillRectangle(new RectDouble(x, y, width, height), brush);
        }

        public static void FillRectangle(this IDrawingContext dc, Point2Double location, SizeDouble size, IBrushSource brush)
        {
            // Location-and-size form of the same fill.
            dc.FillRectangle(new RectDouble(location, size), brush);
        }

        public static void FillRectangle(this IDrawingContext dc, RectDouble rect, IBrushSource brush)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // Resolves the brush source and narrows the rectangle to float before filling.
            dc.FillRectangle((RectFloat)rect, brushResource);
        }

        public static void FillRoundedRectangle(this IDrawingContext dc, RectDouble rect, double radiusX, double radiusY, IBrushSource brush)
        {
            // Wraps the rectangle and both corner radii in a RoundedRectDouble, then forwards.
            dc.FillRoundedRectangle(new RoundedRectDouble(rect, radiusX, radiusY), brush);
        }

        public static void FillRoundedRectangle(this IDrawingContext dc, RoundedRectDouble rect, IBrushSource brush)
        {
            IBrush brushResource = dc.GetCachedOrCreateResource(brush);
            // The rounded rectangle, corner radii included, is narrowed to float here.
            dc.FillRoundedRectangle((RoundedRectFloat)rect, brushResource);
        }

        public static void PushLayer(this IDrawingContext dc, ILayerSource layer, RectDouble? contentBounds = null, IGeometrySource geometricMask = null, AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive, Matrix3x2Double? maskTransform = null, double opacity = 1, IBrushSource opacityBrush = null, LayerOptions layerOptions = LayerOptions.None)
        {
            // Layer, mask geometry and opacity brush can all be left null, so each uses the Safe
            // lookup; the collected values are packed into a LayerParameters for a plain push. The
            // caller must pair this with PopLayer.
            ILayer layerResource = dc.SafeGetCachedOrCreateResource(layer);
            IGeometry geometryResource = dc.SafeGetCachedOrCreateResource(geometricMask);
            IBrush brushResource = dc.SafeGetCachedOrCreateResource(opacityBrush);
            dc.PushLayer(
                layerResource,
                new LayerParameters(
                    (RectFloat?)contentBounds,
                    geometryResource,
                    maskAntialiasMode,
                    (Matrix3x2Float?)maskTransform,
                    (float)opacity,
                    brushResource,
                    layerOptions));
        }

        /// <summary>
        /// Scoped form of PushLayer: it resolves the same three optional sources and forwards to
        /// the ILayer overload of UseLayer, which pushes at once and pops when the returned scope
        /// is disposed.
        /// </summary>
        public static PushLayerScope UseLayer(this IDrawingContext dc, ILayerSource layer, RectDouble? contentBounds = null, IGeometrySource geometricMask = null, AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive, Matrix3x2Double? maskTransform = null, double opacity = 1, IBrushSource opacityBrush = null, LayerOptions layerOptions = LayerOptions.None)
        {
            ILayer layerResource = dc.SafeGetCachedOrCreateResource(layer);
            IGeometry geometryResource = dc.SafeGetCachedOrCreateResource(geometricMask);
            IBrush brushResource = dc.SafeGetCachedOrCreateResource(opacityBrush);
            return dc.UseLayer(
                layerResource,
                (RectFloat?)contentBounds,
                geometryResource,
                maskAntialiasMode,
                (Matrix3x2Float?)maskTransform,
                (float)opacity,
                brushResource,
                layerOptions);
        }

        // Makes a very awesome dashed border
        private static IBrush CreateFocusRectangleBrush(this IDrawingContext dc, bool isEvenOffset)
        {
            // Both locals start null so the finally block can tell what this method still owns if
            // something throws part-way.
            Surface surface = null;
            DeviceBitmapProxy bitmapProxy = null;
            try
            {
                // The two colors of the checker pattern: opaque black and fully transparent.
                var color0 = ColorBgra.Black;
                var color1 = ColorBgra.TransparentBlack;

                // Swapping the colors shifts the checker by one pixel, so the dash phase follows
                // the rectangle's position; DrawFocusRectangle supplies the flag.
                if (isEvenOffset)
                {
                    ObjectUtil.Swap(ref color0, ref color1);
                }

                // A 2x2 surface with matching colors on each diagonal. Tiled by the wrap brush,
                // this gives pixels that alternate in both directions, so a one-pixel stroke shows
                // as dots.
                surface = new Surface(2, 2);
                surface[0, 0] = color0;
                surface[0, 1] = color1;
                surface[1, 0] = color1;
                surface[1, 1] = color0;

                var bitmap = dc.CreateDeviceBitmapFromSurface(surface);

                // From here the bitmap proxy owns the surface, which is registered as a cleanup
                // object. The local is then cleared so the finally block does not dispose the
                // surface a second time.
                bitmapProxy = new DeviceBitmapProxy(bitmap, ObjectRefProxyOptions.Cleanup);
                bitmapProxy.AddCleanupObject(surface);
                surface = null;

                // Wrap in both directions repeats the 2x2 tile across the whole stroke area.
                var brush = dc.CreateBitmapBrush(bitmapProxy, ExtendMode.Wrap, ExtendMode.Wrap);

                // The brush proxy takes over the bitmap proxy in the same way, so the returned
                // brush is the root of the chain brush, bitmap proxy, surface, and disposing it is
                // the caller's job.
                var brushProxy = new BitmapBrushProxy(brush, ObjectRefProxyOptions.Cleanup);
                brushProxy.AddCleanupObject(bitmapProxy);
                bitmapProxy = null;

                return brushProxy;
            }
            finally
            {
                // Runs only for objects not yet handed over: on success both locals are null and
                // nothing is disposed here; on an exception the partly built pieces are released.
                surface?.Dispose();
                bitmapProxy?.Dispose();
            }
        }

        public static void DrawFocusRectangle(this IDrawingContext dc, RectFloat rect)
        {
            // The flag is true when floor(X) + floor(Y) is odd. For example, X 3.5 and Y 2 give 3
            // + 2 = 5, so the colors are swapped, while X 2 and Y 2 give 4 and no swap. This keeps
            // the dot pattern lined up with the pixel grid wherever the rectangle sits.
            bool isEvenOffset = ((((int)Math.Floor(rect.X)) + ((int)Math.Floor(rect.Y))) & 1) == 1;

            // Aliased mode keeps the one-pixel stroke on whole pixels so the checker dots stay
            // crisp. The brush is created on every call and disposed at the end of the block, and
            // the antialias mode is restored after it.
            using (dc.UseAntialiasMode(AntialiasMode.Aliased))
            using (var brush = dc.CreateFocusRectangleBrush(isEvenOffset))
            {
                dc.DrawRectangle(rect, brush, defaultStrokeWidth);
            }
        }

        /// <summary>
        /// Scope that saves the whole drawing state into a new state block on construction, and
        /// restores it and releases the block on Dispose.
        /// </summary>
        public struct SaveDrawingStateBlockScope
            : IDisposable
        {
            private IDrawingContext dc;
            private IDrawingStateBlock drawingStateBlock;

            internal SaveDrawingStateBlockScope(IDrawingContext dc)
            {
                this.dc = dc;
                // The state block comes from the factory of the context, reached through a cast to
                // IDirect2DResource; a context that does not implement that interface makes this
                // cast throw.
                this.drawingStateBlock = ((IDirect2DResource)dc).Factory.CreateDrawingStateBlock();
                // The save happens in the constructor, so state changes made after
                // UseSaveDrawingState are undone at Dispose.
                dc.SaveDrawingState(this.drawingStateBlock);
            }

            public void Dispose()
            {
                // A default-constructed scope, or one already disposed, has a null dc and does
                // nothing.
                if (!(dc is null))
                {
                    // The state is restored before the block is disposed, because the restore
                    // still reads from the block.
                    dc.RestoreDrawingState(drawingStateBlock);
                    drawingStateBlock.Dispose();
                    // Clearing both fields makes a second Dispose on this same value a no-op.
                    drawingStateBlock = null;
                    dc = null;
                }
            }
        }

        /// <summary>
        /// Use in a using block: the current state is captured now and reapplied when the block
        /// ends.
        /// </summary>
        public static SaveDrawingStateBlockScope UseSaveDrawingState(this IDrawingContext dc)
        {
            return new SaveDrawingStateBlockScope(dc);
        }

        public static void Flush(this IDrawingContext dc)
        {
            // Flushes and drops the two out values that the context's own Flush returns.
            dc.Flush(out _, out _);
        }

        /// <summary>
        /// Scope that replaces the context transform and puts the saved one back on Dispose; the
        /// Use*Transform helpers below all return it.
        /// </summary>
        public struct PushTransformScope
            : IDisposable
        {
            private IDrawingContext dc;
            private Matrix3x2Float oldTx;

            internal PushTransformScope(IDrawingContext dc, Matrix3x2Float newTx)
            {
                this.dc = dc;
                // The old transform is read before the new one is assigned, so Dispose can restore
                // the exact previous matrix.
                this.oldTx = this.dc.Transform;
                this.dc.Transform = newTx;
            }

            public void Dispose()
            {
                // A default PushTransformScope has a null dc, which the identity shortcuts below
                // rely on to return a scope that changes nothing.
                if (!(dc is null))
                {
                    dc.Transform = oldTx;
                    dc = null;
                }
            }
        }

        public static PushTransformScope UseTransform(this IDrawingContext dc, Matrix3x2Float newTx)
        {
            // Sets newTx outright, ignoring the current transform; use UseTransformMultiply to
            // combine with it.
            return new PushTransformScope(dc, newTx);
        }

        public static PushTransformScope UseTransformMultiply(this IDrawingContext dc, Matrix3x2Float tx, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Combines tx with the current transform in the chosen order, then installs the
            // product through UseTransform, which saves the current transform for Dispose.
            Matrix3x2Float oldTx = dc.Transform;
            Matrix3x2Float newTx;

            switch (order)
            {
                case MatrixMultiplyOrder.Prepend:
                    newTx = tx * oldTx;
                    break;

                case MatrixMultiplyOrder.Append:
                    newTx = oldTx * tx;
                    break;

                default:
                    // Any value other than Prepend or Append is rejected with an invalid-enum
                    // exception before the transform is touched.
                    throw ExceptionUtil.InvalidEnumArgumentException<MatrixMultiplyOrder>(order, nameof(order));
            }

            return dc.UseTransform(newTx);
        }

        public static PushTransformScope UseTranslateTransform(this IDrawingContext dc, VectorFloat vec, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Vector form; forwards the two components.
            return UseTranslateTransform(dc, vec.X, vec.Y, order);
        }

        public static PushTransformScope UseTranslateTransform(this IDrawingContext dc, float dx, float dy, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A zero offset in both axes would leave the transform unchanged, so an empty scope is
            // returned and the context is not touched at all.
            if (dx == 0 && dy == 0)
            {
                return new PushTransformScope();
            }

            var newTx = Matrix3x2Float.Translation(dx, dy);
            return dc.UseTransformMultiply(newTx, order);
        }

        public static PushTransformScope UseScaleTransform(this IDrawingContext dc, float sx, float sy, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Scaling with the center fixed at 0,0, through the ScaleAt overload with its identity
            // shortcut.
            return dc.UseScaleAtTransform(sx, sy, 0, 0, order);
        }

        public static PushTransformScope UseScaleAtTransform(this IDrawingContext dc, float sx, float sy, Point2Float center, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            return dc.UseScaleAtTransform(sx, sy, center.X, center.Y, order);
        }

        public static PushTransformScope UseScaleAtTransform(this IDrawingContext dc, float sx, float sy, float centerX, float centerY, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A factor of 1 in both axes changes nothing, so the empty scope is returned; a factor
            // of 1 on only one axis still goes through.
            if (sx == 1 && sy == 1)
            {
                return new PushTransformScope();
            }

            // Builds a scaling that leaves the point (centerX, centerY) where it is, then combines
            // it with the current transform.
            var newTx = Matrix3x2Float.ScalingAt(sx, sy, centerX, centerY);
            return dc.UseTransformMultiply(newTx, order);
        }

        public static PushTransformScope UseRotateTransform(this IDrawingContext dc, float angle, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // No identity shortcut here: an angle of zero still multiplies and sets the transform,
            // and Dispose restores the old one.
            var newTx = Matrix3x2Float.Rotation(angle);
            return dc.UseTransformMultiply(newTx, order);
        }

        public static PushTransformScope UseRotateAtTransform(this IDrawingContext dc, float angle, Point2Float center, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Point form; forwards the center coordinates.
            return dc.UseRotateAtTransform(angle, center.X, center.Y, order);
        }

        public static PushTransformScope UseRotateAtTransform(this IDrawingContext dc, float angle, float centerX, float centerY, MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Builds a rotation about (centerX, centerY) and combines it with the current
            // transform.
            var newTx = Matrix3x2Float.RotationAt(angle, centerX, centerY);
            return dc.UseTransformMultiply(newTx, order);
        }

        /// <summary>
        /// Scope that pushes an axis-aligned clip on construction and pops it once on Dispose, so
        /// the push and pop always come in pairs.
        /// </summary>
        public struct PushAxisAlignedClipScope
            : IDisposable
        {
            private IDrawingContext dc;

            internal PushAxisAlignedClipScope(IDrawingContext dc, RectFloat clipRect, AntialiasMode aaMode)
            {
                this.dc = dc;
                // The clip is pushed in the constructor; a default-constructed scope pushes
                // nothing and its Dispose pops nothing.
                this.dc.PushAxisAlignedClip(clipRect, aaMode);
            }

            public void Dispose()
            {
                if (!(dc is null))
                {
                    // dc is cleared after popping so a repeated Dispose of this value cannot pop a
                    // clip it did not push.
                    dc.PopAxisAlignedClip();
                    dc = null;
                }
            }
        }

        public static PushAxisAlignedClipScope UseAxisAlignedClip(this IDrawingContext dc, RectFloat clipRect, AntialiasMode aaMode)
        {
            // Returns the scope with the clip already in effect.
            return new PushAxisAlignedClipScope(dc, clipRect, aaMode);
        }

        /// <summary>
        /// Scope that switches the primitive antialias mode and restores the previous mode on
        /// Dispose.
        /// </summary>
        public struct PushAntialiasModeScope
            : IDisposable
        {
            private IDrawingContext dc;
            private AntialiasMode oldAAMode;

            internal PushAntialiasModeScope(IDrawingContext dc, AntialiasMode aaMode)
            {
                // The current mode is read first so it can be compared with the requested one and
                // restored later.
                this.oldAAMode = dc.AntialiasMode;

                // dc is stored only when the mode actually changes; when it is already the
                // requested mode, the scope holds null and Dispose writes nothing back.
                if (aaMode != oldAAMode)
                {
                    this.dc = dc;
                    this.dc.AntialiasMode = aaMode;
                }
                else
                {
                    this.dc = null;
                }
            }

            public void Dispose()
            {
                if (!(dc is null))
                {
                    // Restores the mode that was current when the scope was created.
                    dc.AntialiasMode = oldAAMode;
                    dc = null;
                }
            }
        }

        public static PushAntialiasModeScope UseAntialiasMode(this IDrawingContext dc, AntialiasMode aaMode)
        {
            // DrawFocusRectangle and other callers use this in a using block to switch to Aliased
            // temporarily.
            return new PushAntialiasModeScope(dc, aaMode);
        }

        public static IDisposable UseTextAntialiasMode(this IDrawingContext dc, TextAntialiasMode aaMode)
        {
            // When the text antialias mode already matches, a shared no-op disposable is returned
            // and nothing is changed.
            if (dc.TextAntialiasMode == aaMode)
            {
                return Disposable.NoOp;
            }
            else
            {
                var oldAaMode = dc.TextAntialiasMode;
                dc.TextAntialiasMode = aaMode;
                // The lambda captures dc and the previous mode, so disposing the result writes
                // that mode back. Unlike the struct scopes, this allocates a disposable object.
                IDisposable revertToOldAntialiasMode = Disposable.FromAction(() => dc.TextAntialiasMode = oldAaMode);
                return revertToOldAntialiasMode;
            }
        }

        /// <summary>
        /// Scope that pushes a layer on construction and pops it on Dispose; both UseLayer
        /// overloads that take optional arguments return it.
        /// </summary>
        public struct PushLayerScope
            : IDisposable
        {
            private IDrawingContext dc;

            internal PushLayerScope(IDrawingContext dc, ILayer layer, LayerParameters layerParams)
            {
                // The context is checked with Validate.IsNotNull before any push, since the null
                // dc field also marks an empty scope.
                Validate.IsNotNull(dc, nameof(dc));

                this.dc = dc;
                this.dc.PushLayer(layer, layerParams);
            }

            public void Dispose()
            {
                if (!(dc is null))
                {
                    // Pops the layer this scope pushed; dc is cleared so a second Dispose on this
                    // value does not pop again.
                    dc.PopLayer();
                    dc = null;
                }
            }
        }

        public static PushLayerScope UseLayer(this IDrawingContext dc, ILayer layer, RectFloat? contentBounds = null, IGeometry geometricMask = null, AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive, Matrix3x2Float? maskTransform = null, float opacity = 1, IBrush opacityBrush = null, LayerOptions layerOptions = LayerOptions.None)
        {
            // Packs the optional layer arguments, with their defaults, into one LayerParameters
            // and pushes through the struct scope.
            var layerParams = new LayerParameters(contentBounds, geometricMask, maskAntialiasMode, maskTransform, opacity, opacityBrush, layerOptions);
            return new PushLayerScope(dc, layer, layerParams);
        }

        public static IDisposable UseLayer(this IDrawingContext dc, ILayer layer, LayerParameters layerParams)
        {
            // Variant for callers that already have a LayerParameters. The layer is pushed now and
            // PopLayer runs when the returned disposable is disposed.
            dc.PushLayer(layer, layerParams);
            IDisposable disposable = Disposable.FromAction(dc.PopLayer);
            return disposable;
        }

        public static void Clear(this IDrawingContext dc, RectFloat rect, AntialiasMode aaMode, ColorRgba128Float? color = null)
        {
            // The temporary axis-aligned clip limits the clear to rect, and the clip is popped
            // when the block ends. A null color is passed on to the context's Clear unchanged.
            using (dc.UseAxisAlignedClip(rect, aaMode))
            {
                dc.Clear(color);
            }
        }

        public static void DrawCircle(
            this IDrawingContext dc,
            Point2Float point,
            float radius,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Circle as an ellipse with equal radii; a null strokeStyle means the context's
            // default solid stroke is used.
            dc.DrawEllipse(point, radius, radius, brush, strokeWidth, strokeStyle);
        }

        public static void DrawCircle(
            this IDrawingContext dc,
            float xCenter,
            float yCenter,
            float radius,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Coordinate form of the float circle stroke.
            dc.DrawEllipse(xCenter, yCenter, radius, radius, brush, strokeWidth, strokeStyle);
        }

        public static void FillCircle(this IDrawingContext dc, Point2Float point, float radius, IBrush brush)
        {
            // Fills with the float ellipse constructor that takes a single radius.
            dc.FillEllipse(new EllipseFloat(point, radius), brush);
        }

        public static void FillCircle(this IDrawingContext dc, float xCenter, float yCenter, float radius, IBrush brush)
        {
            // Passes radius twice, as both X and Y radius.
            dc.FillEllipse(new EllipseFloat(xCenter, yCenter, radius, radius), brush);
        }

        public static void DrawEllipse(
            this IDrawingContext dc,
            Point2Float point,
            float radiusX,
            float radiusY,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Point-and-radii form; builds an EllipseFloat and forwards the stroke arguments
            // unchanged.
            dc.DrawEllipse(new EllipseFloat(point, radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        public static void DrawEllipse(
            this IDrawingContext dc,
            float xCenter,
            float yCenter,
            float radiusX,
            float radiusY,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Coordinate form of the same stroke.
            dc.DrawEllipse(new EllipseFloat(new Point2Float(xCenter, yCenter), radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        public static void DrawEllipse(
            this IDrawingContext dc,
            RectFloat rect,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Fits the ellipse inside the rectangle. For example, a rect at (10, 20) sized 40 x 30
            // gives radii 20 and 15 and center (30, 35).
            float radiusX = rect.Width / 2;
            float radiusY = rect.Height / 2;
            float centerX = rect.X + radiusX;
            float centerY = rect.Y + radiusY;
            dc.DrawEllipse(new EllipseFloat(centerX, centerY, radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        public static void DrawLine(
            this IDrawingContext dc,
            float x0,
            float y0,
            float x1,
            float y1,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Builds the two points from raw coordinates; the stroke width defaults to one unit.
            dc.DrawLine(new Point2Float(x0, y0), new Point2Float(x1, y1), brush, strokeWidth, strokeStyle);
        }

        public static void DrawRoundedRectangle(
            this IDrawingContext dc,
            RectFloat rect,
            float radius,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Same radius on both axes for all four corners.
            dc.DrawRoundedRectangle(new RoundedRectFloat(rect, radius), brush, strokeWidth, strokeStyle);
        }

        public static void DrawRoundedRectangle(
            this IDrawingContext dc,
            RectFloat rect,
            float radiusX,
            float radiusY,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Separate X and Y corner radii.
            dc.DrawRoundedRectangle(new RoundedRectFloat(rect, radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        public static void DrawRoundedRectangle(
            this IDrawingContext dc,
            float x,
            float y,
            float width,
            float height,
            float radius,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Coordinate form with a single corner radius.
            dc.DrawRoundedRectangle(new RoundedRectFloat(x, y, width, height, radius), brush, strokeWidth, strokeStyle);
        }

        public static void DrawRoundedRectangle(
            this IDrawingContext dc,
            float x,
            float y,
            float width,
            float height,
            float radiusX,
            float radiusY,
            IBrush brush,
            float strokeWidth = DrawingContextExtensions.defaultStrokeWidth,
            IStrokeStyle strokeStyle = null)
        {
            // Coordinate form with separate corner radii.
            dc.DrawRoundedRectangle(new RoundedRectFloat(x, y, width, height, radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        public static void DrawTextLayout(this IDrawingContext dc, float originX, float originY, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.None)
        {
            // Coordinate form for an already built text layout and device brush; nothing goes
            // through the resource cache.
            dc.DrawTextLayout(new Point2Float(originX, originY), textLayout, defaultForegroundBrush, options);
        }

        public static void FillOpacityMask(this IDrawingContext dc, IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect = null, RectFloat? srcRect = null)
        {
            // Tries to get the IDrawingContext1 interface; the holder is disposed at the end of
            // the block whether or not the interface was found.
            using (var dc1Holder = dc.TryCastOrCreateRef<IDrawingContext1>())
            {
                if (dc1Holder.HasRef)
                {
                    // IDrawingContext1 has a FillOpacityMask overload without a content argument,
                    // which is used when it is available.
                    dc1Holder.ObjectRef.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
                }
                else
                {
                    // Otherwise the base method is called with OpacityMaskContent.Graphics as the
                    // content kind.
                    dc.FillOpacityMask(opacityMask, brush, OpacityMaskContent.Graphics, dstRect, srcRect);
                }
            }
        }

        public static void FillOpacityMask(this IDrawingContext dc, IDeviceBitmapSource opacityMask, IBrushSource brush, RectDouble? dstRect = null, RectDouble? srcRect = null)
        {
            // Source-based counterpart of the method above; both paths resolve the mask and brush
            // sources through their own overloads.
            using (var dc1Holder = dc.TryCastOrCreateRef<IDrawingContext1>())
            {
                if (dc1Holder.HasRef)
                {
                    dc1Holder.ObjectRef.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
                }
                else
                {
                    dc.FillOpacityMask(opacityMask, brush, OpacityMaskContent.Graphics, dstRect, srcRect);
                }
            }
        }

        public static void FillRectangle(this IDrawingContext dc, float x, float y, float width, float height, IBrush brush)
        {
            // Builds a RectFloat from position and size and fills it.
            dc.FillRectangle(new RectFloat(x, y, width, height), brush);
        }

        public static void FillRectangle(this IDrawingContext dc, Point2Float point, SizeFloat size, IBrush brush)
        {
            // Splits the point and size into coordinates and forwards to the overload above.
            dc.FillRectangle(point.X, point.Y, size.Width, size.Height, brush);
        }

        /// <summary>
        /// Chooses a text layout algorithm from the context's text settings. Aliased text
        /// antialiasing always gives Gdi, whatever the rendering params hold; with no params set,
        /// the result is DirectWrite.
        /// </summary>
        internal static TextLayoutAlgorithm GetDefaultTextLayoutAlgorithm(this IDrawingContext dc)
        {
            if (dc.TextAntialiasMode == TextAntialiasMode.Aliased)
            {
                return TextLayoutAlgorithm.Gdi;
            }
            else
            {
                var renderingParams = dc.TextRenderingParams;

                if (renderingParams is null)
                {
                    return TextLayoutAlgorithm.DirectWrite;
                }
                else
                {
                    // Aliased and GdiClassic map to Gdi, GdiNatural to GdiNatural, and the
                    // remaining named modes to DirectWrite.
                    switch (renderingParams.RenderingMode)
                    {
                        case TextRenderingMode.Aliased:
                        case TextRenderingMode.GdiClassic:
                            return TextLayoutAlgorithm.Gdi;

                        case TextRenderingMode.GdiNatural:
                            return TextLayoutAlgorithm.GdiNatural;

                        case TextRenderingMode.Default:
                        case TextRenderingMode.Natural:
                        case TextRenderingMode.NaturalSymmetric:
                        case TextRenderingMode.Outline:
                            return TextLayoutAlgorithm.DirectWrite;

                        default:
                            // Any mode not listed above also gets DirectWrite.
                            return TextLayoutAlgorithm.DirectWrite;
                    }
                }
            }
        }

        /// <summary>
        /// Scope that installs text rendering params differing from the current ones only in
        /// rendering mode, and puts the saved params back on Dispose.
        /// </summary>
        public struct PushTextRenderingModeScope
            : IDisposable
        {
            private IDrawingContext dc;
            private ITextRenderingParams oldTextRenderingParams;

            internal PushTextRenderingModeScope(IDrawingContext dc, TextRenderingMode renderingMode)
            {
                this.dc = dc;

                var oldTextRenderingParams = dc.TextRenderingParams;

                // The null-conditional gives a nullable result, so when the context has no params
                // the comparison is false and the new params are still built. When the mode
                // already matches, nothing is saved, and Dispose restores nothing.
                if (renderingMode == oldTextRenderingParams?.RenderingMode)
                {
                    this.oldTextRenderingParams = null;
                }
                else
                {
                    this.oldTextRenderingParams = oldTextRenderingParams;

                    TextRenderingProperties oldProps;

                    if (oldTextRenderingParams is null)
                    {
                        // With no current params, the cache's default properties are the starting
                        // point for the new settings.
                        oldProps = TextRenderingParamsCache.Instance.GetDefaultProps();
                    }
                    else
                    {
                        // Copies every property of the current params, so that only the rendering
                        // mode differs in the new set.
                        oldProps = TextRenderingProperties.FromRenderingParams(oldTextRenderingParams);
                    }

                    oldProps.RenderingMode = renderingMode;

                    // The cache returns a reference to params matching these properties; it is
                    // assigned to the context and the reference is disposed at the end of the
                    // block.
                    using (var newTextRenderingParams = TextRenderingParamsCache.Instance.GetParamsRef(oldProps))
                    {
                        dc.TextRenderingParams = newTextRenderingParams;
                    }
                }
            }

            public void Dispose()
            {
                if (!(dc is null))
                {
                    // Writes the saved params back only when the constructor replaced them.
                    if (!(oldTextRenderingParams is null))
                    {
                        dc.TextRenderingParams = oldTextRenderingParams;
                        oldTextRenderingParams = null;
                    }

                    dc = null;
                }
            }
        }

        public static PushTextRenderingModeScope UseTextRenderingMode(this IDrawingContext dc, TextRenderingMode renderingMode)
        {
            // Use in a using block to switch the text rendering mode for a section of drawing.
            return new PushTextRenderingModeScope(dc, renderingMode);
        }
    }
}
