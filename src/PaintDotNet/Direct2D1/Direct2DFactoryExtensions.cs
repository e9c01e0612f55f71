/*
 * Extension methods on the Direct2D factory that build lazily evaluated bitmap sources, convert
 * colors between color contexts, and construct simple path geometries. A drawing callback is first
 * wrapped into a callback that records a command list, and that callback then travels the same
 * route as an image callback into an ImageAsBitmapSourceCpu. The color overloads that take color
 * contexts return or copy the input when either context is null; otherwise they create disposable
 * profiles and pass them to the profile-based conversion. The public geometry overloads fill in
 * default figure options and hand off to private builders. Each builder opens a geometry sink,
 * sets the fill mode, begins one figure, adds its segments, ends the figure and closes the sink.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using WpfGeometry = System.Windows.Media.Geometry;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    public static partial class Direct2DFactoryExtensions
    {
        /// <summary>
        /// Passed as bufferEdgeLog2 by the public overloads, which do not expose that parameter,
        /// and used as the default in CreateColorConverter; read as a base-2 exponent, 10
        /// corresponds to an edge of 1 &lt;&lt; 10 = 1024.
        /// </summary>
        private const int DefaultBufferEdgeLog2 = 10;

        /// <summary>
        /// Creates a bitmap source that produces a bitmap via immediate evaluation of drawing commands.
        /// </summary>
        /// <typeparam name="TPixel">The pixel type of the resulting bitmap.</typeparam>
        /// <param name="factory">This object.</param>
        /// <param name="pixelSize">The dimensions of the output bitmap.</param>
        /// <param name="bufferPixelFormat">
        /// <para>The format to use for working buffers and the Direct2D target bitmap.</para>
        /// <para>Some operations may only work with specific buffer precisions (e.g. <see cref="DevicePixelFormat.R32G32B32A32Float"/>).</para>
        /// <para>If performing color profile conversion, use <see cref="DevicePixelFormat.R32G32B32A32Float"/>, as it will enable the highest color fidelity.</para>
        /// </param>
        /// <param name="drawingCallback">The callback that will be invoked to draw to the target.</param>
        /// <returns>The bitmap source that lets you access the bitmap. The 100% scale pixel size will be <paramref name="pixelSize"/>.</returns>
        /// <remarks>
        /// This method does not directly call into Direct2D. Instead, it returns a bitmap source that lazily invokes Direct2D
        /// when its pixel data is accessed. This gives the caller more flexibility in how this thing is used. For instance,
        /// this could be wrapped in a caching bitmap source to avoid repeated Direct2D invocations.
        /// </remarks>
        public static IBitmapSource<TPixel> CreateBitmapSourceFromDrawing<TPixel>(
            this IDirect2DFactory factory,
            SizeInt32 pixelSize,
            DevicePixelFormat bufferPixelFormat,
            Action<IDeviceContext> drawingCallback)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Forwards to the internal overload with the default buffer edge.
            return factory.CreateBitmapSourceFromDrawing<TPixel>(pixelSize, bufferPixelFormat, DefaultBufferEdgeLog2, drawingCallback);
        }

        internal static IBitmapSource<TPixel> CreateBitmapSourceFromDrawing<TPixel>(
            this IDirect2DFactory factory,
            SizeInt32 pixelSize,
            DevicePixelFormat bufferPixelFormat,
            int bufferEdgeLog2,
            Action<IDeviceContext> drawingCallback)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Static, so it captures nothing; drawingCallback is passed in explicitly. The
            // callback draws inside the UseBeginDraw scope on the new command list, and that scope
            // is disposed before the list is returned, even if the callback throws.
            static ICommandList CreateCommandListCallback(IDeviceContext deviceContext, Action<IDeviceContext> drawingCallback)
            {
                ICommandList commandList = deviceContext.CreateCommandList();

                using (commandList.UseBeginDraw(deviceContext))
                {
                    drawingCallback(deviceContext);
                }

                // The recorded command list is returned as the image that the bitmap source will
                // draw.
                return commandList;
            }

            // The lambda captures drawingCallback, so each time the bitmap source asks for its
            // image, a fresh command list is recorded by running the callback again.
            Func<IDeviceContext, IDeviceImage> createImageCallback =
                (IDeviceContext deviceContext) => CreateCommandListCallback(deviceContext, drawingCallback);

            // From here on, drawing-based and image-based sources follow the same path.
            return factory.CreateBitmapSourceFromImage<TPixel>(pixelSize, bufferPixelFormat, bufferEdgeLog2, createImageCallback);
        }

        /// <summary>
        /// Creates a bitmap source that produces a bitmap via immediate evaluation of a Direct2D image.
        /// </summary>
        /// <typeparam name="TPixel">The pixel type of the resulting bitmap.</typeparam>
        /// <param name="factory">This object.</param>
        /// <param name="pixelSize">The dimensions of the output bitmap.</param>
        /// <param name="bufferPixelFormat">
        /// <para>The format to use for working buffers and the Direct2D target bitmap.</para>
        /// <para>Some operations may only work with specific buffer precisions (e.g. <see cref="DevicePixelFormat.R32G32B32A32Float"/>).</para>
        /// <para>If performing color profile conversion, use <see cref="DevicePixelFormat.R32G32B32A32Float"/>, as it will enable the highest color fidelity.</para>
        /// </param>
        /// <param name="createImageCallback">The callback that will be invoked to obtain an image to draw.</param>
        /// <returns>The bitmap source that lets you access the bitmap. The 100% scale pixel size will be <paramref name="pixelSize"/>.</returns>
        /// <remarks>
        /// <para>This method does not directly call into Direct2D. Instead, it returns a bitmap source that lazily invokes Direct2D
        /// when its pixel data is accessed. This gives the caller more flexibility in how this thing is used. For instance,
        /// this could be wrapped in a caching bitmap source to avoid repeated Direct2D invocations.</para>
        /// <para>It can be passed some outsider's <paramref name="createImageCallback"/> that uses Direct2D effect graphs and whatnot.</para>
        /// </remarks>
        public static IBitmapSource<TPixel> CreateBitmapSourceFromImage<TPixel>(
            this IDirect2DFactory factory,
            SizeInt32 pixelSize,
            DevicePixelFormat bufferPixelFormat,
            Func<IDeviceContext, IDeviceImage> createImageCallback)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Forwards to the internal overload with the default buffer edge.
            return factory.CreateBitmapSourceFromImage<TPixel>(pixelSize, bufferPixelFormat, DefaultBufferEdgeLog2, createImageCallback);
        }

        internal static IBitmapSource<TPixel> CreateBitmapSourceFromImage<TPixel>(
            this IDirect2DFactory factory,
            SizeInt32 pixelSize,
            DevicePixelFormat bufferPixelFormat,
            int bufferEdgeLog2,
            Func<IDeviceContext, IDeviceImage> createImageCallback)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Arguments go to ImageAsBitmapSourceCpu unchecked; no image is created until that
            // source calls createImageCallback.
            return new ImageAsBitmapSourceCpu<TPixel>(factory, pixelSize, bufferPixelFormat, bufferEdgeLog2, createImageCallback);
        }

        internal static ColorRgba128Float ConvertColor(
            this IDirect2DFactory factory,
            ColorRgba128Float source,
            IColorProfile sourceProfile,
            IColorProfile destinationProfile)
        {
            // The source and result locals are wrapped as length-1 spans, so the batch conversion
            // writes its single output straight into result.
            ColorRgba128Float result = default;
            factory.ConvertColors(ReadOnlySpan.Create(ref source, 1), sourceProfile, Span.Create(ref result, 1), destinationProfile);
            return result;
        }

        internal static ColorRgba128Float ConvertColor(
            this IDirect2DFactory factory,
            ColorRgba128Float source,
            IColorContext? sourceColorContext,
            IColorContext? destinationColorContext)
        {
            // No conversion needed?
            if (sourceColorContext is null || destinationColorContext is null)
            {
                // A null on either side counts as "no conversion", and the color is returned
                // unchanged.
                return source;
            }

            using IColorProfile sourceProfile = ColorProfile.Create(sourceColorContext);
            using IColorProfile destinationProfile = ColorProfile.Create(destinationColorContext);

            // Both profiles are disposed when this method returns, after the conversion has
            // finished.
            return factory.ConvertColor(source, sourceProfile, destinationProfile);
        }

        public static void ConvertColors(
            this IDirect2DFactory factory,
            ReadOnlySpan<ColorRgba128Float> sourceColors,
            IColorContext? sourceColorContext,
            Span<ColorRgba128Float> destinationColors,
            IColorContext? destinationColorContext)
        {
            // No conversion needed?
            if (sourceColorContext is null || destinationColorContext is null)
            {
                // Same rule as the single-color overload, applied as a plain copy; Span.CopyTo
                // throws if destinationColors is shorter than sourceColors.
                sourceColors.CopyTo(destinationColors);
                return;
            }

            using IColorProfile sourceProfile = ColorProfile.Create(sourceColorContext);
            using IColorProfile destinationProfile = ColorProfile.Create(destinationColorContext);

            factory.ConvertColors(sourceColors, sourceProfile, destinationColors, destinationProfile);
        }

        internal static IReadOnlyList<ColorRgba128Float> ConvertColors(
            this IDirect2DFactory factory,
            IReadOnlyList<ColorRgba128Float> sourceColors,
            IColorProfile sourceProfile,
            IColorProfile destinationProfile)
        {
            // The adapter exposes the list as a span; the finally block disposes it whether or not
            // the conversion throws.
            SpanAdapter<ColorRgba128Float> sourceColorsSpanAdapter = SpanAdapter.Create(sourceColors);
            try
            {
                // The output array is sized from the adapted span, so it holds one converted color
                // per input color.
                ColorRgba128Float[] destinationColors = new ColorRgba128Float[sourceColorsSpanAdapter.Span.Length];
                factory.ConvertColors(sourceColorsSpanAdapter.Span, sourceProfile, destinationColors, destinationProfile);
                return destinationColors;
            }
            finally
            {
                sourceColorsSpanAdapter.Dispose();
            }
        }

        public static IReadOnlyList<ColorRgba128Float> ConvertColors(
            this IDirect2DFactory factory,
            IReadOnlyList<ColorRgba128Float> colors,
            IColorContext? sourceColorContext,
            IColorContext? destinationColorContext)
        {
            // ToArray always produces a new array, so the result never aliases the caller's list,
            // even when no conversion happens.
            ColorRgba128Float[] sourceColors = colors.ToArray();

            // No conversion needed?
            if (sourceColorContext is null || destinationColorContext is null)
            {
                return sourceColors;
            }

            ColorRgba128Float[] destinationColors = new ColorRgba128Float[sourceColors.Length];
            // The arrays convert implicitly to spans, so this goes through the span-based overload
            // that takes color contexts; its null check cannot trigger here because both contexts
            // were already checked.
            ConvertColors(factory, sourceColors, sourceColorContext, destinationColors, destinationColorContext);

            return destinationColors;
        }

        /// <summary>
        /// Unlike the ConvertColors overloads, this does not short-circuit on null contexts: both
        /// contexts go straight to ColorProfile.Create. The two profiles are disposed once the
        /// profile-based overload returns.
        /// </summary>
        internal static IBitmapSource<TPixel> CreateColorConverter<TPixel>(
            this IDirect2DFactory factory,
            IBitmapSource source,
            IColorContext? sourceColorContext,
            IColorContext? destinationColorContext,
            AlphaMode? destinationAlphaMode = null,
            BufferPrecision precision = BufferPrecision.Float32,
            int bufferEdgeLog2 = DefaultBufferEdgeLog2)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            using IColorProfile sourceProfile = ColorProfile.Create(sourceColorContext);
            using IColorProfile destinationProfile = ColorProfile.Create(destinationColorContext);

            return factory.CreateColorConverter<TPixel>(
                source,
                sourceProfile,
                destinationProfile,
                destinationAlphaMode,
                precision,
                bufferEdgeLog2);
        }

        /// <summary>
        /// Narrows the alpha mode to either <see cref="AlphaMode.Premultiplied"/> or <see cref="AlphaMode.Straight"/>.
        /// </summary>
        /// <param name="alphaMode">The original alpha mode.</param>
        /// <returns>The mutated alpha mode.</returns>
        private static AlphaMode Narrow(AlphaMode alphaMode)
        {
            // Ignore and Unknown both become Straight, and Premultiplied and Straight pass
            // through. Any other value throws an invalid-enum exception.
            return alphaMode switch
            {
                AlphaMode.Ignore => AlphaMode.Straight,
                AlphaMode.Premultiplied => AlphaMode.Premultiplied,
                AlphaMode.Straight => AlphaMode.Straight,
                AlphaMode.Unknown => AlphaMode.Straight,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(alphaMode))
            };
        }

        #region Geometry creation

        public static IPathGeometry CreateArcPathGeometry(
            this IDirect2DFactory factory,
            Point2Float startPoint,
            Point2Float endPoint,
            SizeFloat size,
            float rotationAngle,
            SweepDirection sweepDirection,
            ArcSize arcSize)
        {
            // Packs the arc parameters into an ArcSegment that ends at endPoint; startPoint
            // becomes the figure's start.
            ArcSegment arc = new(endPoint, size, rotationAngle, sweepDirection, arcSize);
            return factory.CreateArcPathGeometry(startPoint, in arc);
        }

        public static IPathGeometry CreateArcPathGeometry(
            this IDirect2DFactory factory,
            Point2Float startPoint,
            scoped in ArcSegment arc)
        {
            Validate.IsNotNull(factory);
            // Defaults: the figure is filled, no segment options are set, the figure stays open,
            // and the fill mode is Alternate.
            return factory.CreateArcPathGeometry(startPoint, in arc, FigureBegin.Filled, PathSegmentOptions.None, FigureEnd.Open, FillMode.Alternate);
        }

        private static IPathGeometry CreateArcPathGeometry(
            this IDirect2DFactory factory,
            Point2Float startPoint,
            scoped in ArcSegment arc,
            FigureBegin figureBegin,
            PathSegmentOptions segmentOptions,
            FigureEnd figureEnd,
            FillMode fillMode)
        {
            // The calls run in sink order: fill mode, begin figure, segment options, the arc, end
            // figure, close. The using declaration disposes the sink only after Close, when the
            // method exits.
            IPathGeometry retVal = factory.CreatePathGeometry();
            using IGeometrySink geometrySink = retVal.Open();

            geometrySink.SetFillMode(fillMode);

            geometrySink.BeginFigure(startPoint, figureBegin);
            geometrySink.SetSegmentOptions(segmentOptions);
            geometrySink.AddArc(in arc);
            geometrySink.EndFigure(figureEnd);

            geometrySink.Close();

            return retVal;
        }

        public static IPathGeometry CreateBezierPathGeometry(
            this IDirect2DFactory factory,
            Point2Float point1,
            Point2Float point2,
            Point2Float point3,
            Point2Float point4,
            FillMode fillMode = FillMode.Alternate)
        {
            // point1 starts the figure; point2 and point3 are the control points and point4 is the
            // end point of the single segment.
            BezierSegment bezier = new(point2, point3, point4);
            return factory.CreateBezierPathGeometry(point1, in bezier, fillMode);
        }

        public static IPathGeometry CreateBezierPathGeometry(
            this IDirect2DFactory factory,
            Point2Float startPoint,
            scoped in BezierSegment bezier,
            FillMode fillMode = FillMode.Alternate)
        {
            // The in parameter is exposed by reference as a one-element span, so the single
            // segment goes through the multi-segment path without being copied into an array.
            return factory.CreateBeziersPathGeometry(startPoint, ReadOnlySpan.Create(ref UnsafeValue.AsRef(in bezier), 1), fillMode);
        }

        public static IPathGeometry CreateBeziersPathGeometry(
            this IDirect2DFactory factory,
            ReadOnlySpan<Point2Float> points,
            FillMode fillMode = FillMode.Alternate)
        {
            // Each segment takes three points after the start point. For example, 7 points gives a
            // start point plus (7 - 1) / 3 = 2 segments. An empty span gives 0 % 3 = 0 and throws,
            // while a single point passes with zero segments.
            if (points.Length % 3 != 1)
            {
                throw new ArgumentException("the number of points must be a multiple of 3, plus 1 (e.g. 4, 7, 10, 13, ...)", nameof(points));
            }

            // After the start point, the remaining points are reinterpreted in place as
            // consecutive BezierSegments, three points each.
            return factory.CreateBeziersPathGeometry(points[0], points.Slice(1).Cast<Point2Float, BezierSegment>(), fillMode);
        }

        public static IPathGeometry CreateBeziersPathGeometry(
            this IDirect2DFactory factory,
            Point2Float startPoint,
            ReadOnlySpan<BezierSegment> beziers,
            FillMode fillMode = FillMode.Alternate)
        {
            Validate.IsNotNull(factory);
            // Same figure defaults as the arc builder, but the caller's fill mode is kept.
            return factory.CreateBeziersPathGeometry(startPoint, beziers, FigureBegin.Filled, PathSegmentOptions.None, FigureEnd.Open, fillMode);
        }

        public static IPathGeometry CreateCurvePathGeometry(this IDirect2DFactory factory, ReadOnlySpan<Point2Float> points, FillMode fillMode = FillMode.Alternate)
        {
            Validate.IsNotNull(factory);
            return factory.CreateCurvePathGeometry(points, FigureBegin.Filled, PathSegmentOptions.None, FigureEnd.Open, fillMode);
        }

        private static IPathGeometry CreateCurvePathGeometry(
            this IDirect2DFactory factory,
            ReadOnlySpan<Point2Float> points,
            FigureBegin figureBegin,
            PathSegmentOptions segmentOptions,
            FigureEnd figureEnd,
            FillMode fillMode)
        {
            // A span with 0 or 1 point throws here, before any geometry is created.
            if (points.Length < 2)
            {
                throw new ArgumentException("must have at least 2 points", nameof(points));
            }

            IPathGeometry retVal = factory.CreatePathGeometry();
            using IGeometrySink geometrySink = retVal.Open();

            geometrySink.SetFillMode(fillMode);

            geometrySink.BeginFigure(points[0], figureBegin);
            geometrySink.SetSegmentOptions(segmentOptions);
            using (var doublesRental = PooledNativeList<Point2Double>.Get())
            {
                // Only the points after the first are converted. For example, 5 input points give
                // 4 doubles entries, and points[0] is used only as the figure's start.
                doublesRental.Count = points.Length - 1;

                using SpanHandle<Point2Double> doublesSpan = doublesRental.AcquireSpan();
                // Both spans are viewed as flat scalars, so FloatToDouble widens each coordinate:
                // 4 points become 8 floats and then 8 doubles.
                Operators.FloatToDouble.Invoke(doublesSpan.Span.Cast<Point2Double, double>(), points.Slice(1).Cast<Point2Float, float>());

                using IPooledList<BezierSegmentDouble> convertedBeziers = BezierSplineUtil.ConvertCardinalSplineToBeziers(doublesSpan.Span);
                using SpanHandle<BezierSegmentDouble> convertedBezierSpan = convertedBeziers.AcquireSpan();

                using var beziersRental = PooledNativeList<BezierSegment>.Get();
                // Sized to match the double-precision segments one-to-one, so both spans hold the
                // same number of scalars for the element-wise narrowing below.
                beziersRental.Count = convertedBeziers.Count;

                using SpanHandle<BezierSegment> beziersSpan = beziersRental.AcquireSpan();
                // Each BezierSegmentDouble is narrowed coordinate by coordinate into the matching
                // float BezierSegment.
                Operators.DoubleToFloat.Invoke(beziersSpan.Span.Cast<BezierSegment, float>(), convertedBezierSpan.Span.Cast<BezierSegmentDouble, double>());

                // The segments are added while the pooled buffers are still alive, because the
                // spans point into rented storage that is returned when this block ends.
                geometrySink.AddBeziers(beziersSpan.Span);
            }

            geometrySink.EndFigure(figureEnd);

            geometrySink.Close();

            return retVal;
        }

        public static IGeometry CreateEmptyGeometry(this IDirect2DFactory factory)
        {
            Validate.IsNotNull(factory);
            // A group with no child geometries and Alternate fill serves as the empty geometry.
            return factory.CreateGeometryGroup(FillMode.Alternate, ReadOnlySpan<IGeometry>.Empty);
        }

        public static IGeometry CreateGeometryFromPathMarkup(this IDirect2DFactory factory, string source)
        {
            // WPF parses the path markup string, so malformed markup fails here before any
            // Direct2D object is created.
            WpfGeometry wpfGeometry = WpfGeometry.Parse(source);
            return factory.CreateGeometryFromWpfGeometry(wpfGeometry);
        }

        public static IGeometry CreateGeometryFromWpfGeometry(this IDirect2DFactory factory, WpfGeometry wpfGeometry, float? flatteningTolerance = null)
        {
            Validate.IsNotNull(wpfGeometry);
            // A null flatteningTolerance is passed through as-is to the converter.
            return WpfToDirect2DGeometryConverter.Convert(factory, wpfGeometry, flatteningTolerance);
        }

        public static IGeometry CreateInfiniteGeometry(this IDirect2DFactory factory)
        {
            Validate.IsNotNull(factory);
            // A rectangle geometry with infinite bounds stands for the infinite geometry.
            return factory.CreateRectangleGeometry(RectFloat.Infinite);
        }

        public static IPathGeometry CreateLinePathGeometry(this IDirect2DFactory factory, Point2Float point1, Point2Float point2)
        {
            // The two points sit on the stack and take the open-polyline path, which sees exactly
            // two points and adds a single line.
            ReadOnlySpan<Point2Float> points = stackalloc[] { point1, point2 };
            return factory.CreateLinesPathGeometry(points);
        }

        public static IPathGeometry CreateLinesPathGeometry(this IDirect2DFactory factory, ReadOnlySpan<Point2Float> points, FillMode fillMode = FillMode.Alternate)
        {
            Validate.IsNotNull(factory);
            return factory.CreatePolyLinePathGeometry(points, FigureBegin.Filled, PathSegmentOptions.None, FigureEnd.Open, fillMode);
        }

        public static IPathGeometry CreatePolygonPathGeometry(this IDirect2DFactory factory, ReadOnlySpan<Point2Float> points, FillMode fillMode = FillMode.Alternate)
        {
            Validate.IsNotNull(factory);
            // Differs from CreateLinesPathGeometry only in ending the figure as Closed, which
            // joins the last point back to the first.
            return factory.CreatePolyLinePathGeometry(points, FigureBegin.Filled, PathSegmentOptions.None, FigureEnd.Closed, fillMode);
        }

        private static IPathGeometry CreatePolyLinePathGeometry(
            this IDirect2DFactory factory,
            ReadOnlySpan<Point2Float> points,
            FigureBegin figureBegin,
            PathSegmentOptions segmentOptions,
            FigureEnd figureEnd,
            FillMode fillMode)
        {
            // Fewer than 2 points throws, so a figure always has at least one segment.
            if (points.Length < 2)
            {
                throw new ArgumentException("must have at least 2 points", nameof(points));
            }

            IPathGeometry result = factory.CreatePathGeometry();
            using IGeometrySink geometrySink = result.Open();

            geometrySink.SetFillMode(fillMode);

            geometrySink.BeginFigure(points[0], figureBegin);
            geometrySink.SetSegmentOptions(segmentOptions);

            // With exactly two points a single AddLine is used; with more points, every point
            // after the first goes in through one AddLines call.
            if (points.Length == 2)
            {
                geometrySink.AddLine(points[1]);
            }
            else
            {
                geometrySink.AddLines(points.Slice(1));
            }

            geometrySink.EndFigure(figureEnd);

            geometrySink.Close();

            return result;
        }
        #endregion
    }
}
