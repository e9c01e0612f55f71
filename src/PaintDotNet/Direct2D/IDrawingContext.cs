using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The drawing surface of this generation: the drawing calls, state and clip/layer stacks of a
    /// Direct2D render target, the device resources it creates, and a cache of the resources made
    /// from resource sources. The members are those that DrawingContextProxy forwards.
    /// </summary>
    public interface IDrawingContext
        : IDeviceResourceFactory
    {
        AntialiasMode AntialiasMode { get; set; }

        /// <summary>
        /// The dots per inch of the target, horizontally and vertically.
        /// </summary>
        VectorFloat Dpi { get; }

        SizeInt32 PixelSize { get; }

        /// <summary>
        /// The size of the target in device-independent pixels.
        /// </summary>
        SizeFloat Size { get; }

        /// <summary>
        /// The pair of tags that EndDraw and Flush report for the call that failed.
        /// </summary>
        TupleStruct<Tag, Tag> Tags { get; set; }

        TextAntialiasMode TextAntialiasMode { get; set; }

        ITextRenderingParams TextRenderingParams { get; set; }

        Matrix3x2Float Transform { get; set; }

        /// <summary>
        /// Tells whether <see cref="GetCachedOrCreateResource"/> keeps what it creates.
        /// </summary>
        bool SupportsResourceCaching { get; }

        /// <summary>
        /// Clears the target to the given color, or to transparent black when it is null.
        /// </summary>
        void Clear(ColorRgba128Float? clearColor = null);

        void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            BitmapInterpolationMode interpolationMode = BitmapInterpolationMode.Linear,
            RectFloat? srcRect = null);

        void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

        void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

        void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

        void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

        void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

        void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.None,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural);

        void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.None);

        void FillEllipse(EllipseFloat ellipse, IBrush brush);

        void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush = null);

        void FillMesh(IMesh mesh, IBrush brush);

        void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null);

        void FillRectangle(RectFloat rect, IBrush brush);

        void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush);

        /// <summary>
        /// Runs the pending drawing calls; when one of them failed, the tags that were set for it
        /// come back in <paramref name="tag1"/> and <paramref name="tag2"/>.
        /// </summary>
        void Flush(out Tag tag1, out Tag tag2);

        bool IsInterpolationModeSupported(BitmapInterpolationMode mode);

        void PopAxisAlignedClip();

        void PopLayer();

        void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode);

        void PushLayer(ILayer layer, LayerParameters layerParameters);

        void RestoreDrawingState(IDrawingStateBlock drawingStateBlock);

        void SaveDrawingState(IDrawingStateBlock drawingStateBlock);

        /// <summary>
        /// Returns the resource cached for <paramref name="resourceSource"/> as
        /// <paramref name="interfaceType"/>, or creates it from the source (and caches it where
        /// caching is supported).
        /// </summary>
        IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType);

        /// <summary>
        /// Returns the resource cached for <paramref name="resourceSource"/> as
        /// <paramref name="interfaceType"/>, or null; it never creates one.
        /// </summary>
        IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType);
    }
}
