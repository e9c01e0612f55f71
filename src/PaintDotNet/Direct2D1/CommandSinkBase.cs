/*
 * Supplies an empty implementation of every ICommandSink member listed here, so a derived sink
 * handles drawing, state and clip or layer commands only for the methods it overrides and drops
 * the rest without error. The class has no fields and keeps no state between calls. As a result,
 * nothing here imposes a call order; any order a sink needs has to be tracked by the subclass.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Command receiver whose members all do nothing, so subclasses override only the commands they
    /// handle and ignore the rest.
    /// </summary>
    internal abstract class CommandSinkBase : RefTrackedObject, ICommandSink
    {
        /// <summary>
        /// Protected because the class is abstract; only subclasses construct it, and it does no
        /// setup of its own.
        /// </summary>
        protected CommandSinkBase()
        {
        }

        /// <summary>
        /// Begin and end are plain callbacks here; no pairing or state is enforced, so subclasses
        /// that care must track it themselves.
        /// </summary>
        public virtual void BeginDraw()
        {
        }

        /// <summary>
        /// Nullable offset and rectangle arguments are not read here; an override decides what a
        /// null value means.
        /// </summary>
        public virtual void BlendImage(
            IDeviceImage image,
            BlendMode blendMode,
            Point2Float? targetOffset,
            in RectFloat? imageRectangle,
            InterpolationMode interpolationMode)
        {
        }

        public virtual void Clear(in ColorRgba128Float? color)
        {
        }

        /// <summary>
        /// Every argument, including the optional rectangles and perspective transform, is
        /// discarded unvalidated, so a null bitmap reaches an override unchecked.
        /// </summary>
        public virtual void DrawBitmap(IDeviceBitmap bitmap, in RectFloat? destinationRectangle, float opacity, InterpolationMode interpolationMode, in RectFloat? sourceRectangle, in Matrix4x4Float? perspectiveTransform)
        {
        }

        /// <summary>
        /// The two DrawGdiMetafile overloads are independent virtuals; overriding one does not
        /// route calls from the other, so a subclass handling metafiles should override both.
        /// </summary>
        public virtual void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle)
        {
        }

        public virtual void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset)
        {
        }

        public virtual void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
        }

        public virtual void DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode)
        {
        }

        public virtual void DrawGradientMesh(IGradientMesh gradientMesh)
        {
        }

        public virtual void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset,
            in RectFloat? imageRectangle,
            InterpolationMode interpolationMode,
            CompositeMode compositeMode)
        {
        }

        public virtual void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
        {
        }

        public virtual void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
        }

        public virtual void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
        }

        /// <summary>
        /// startIndex and spriteCount are not range-checked against the batch here; an override
        /// that reads sprites must check them itself.
        /// </summary>
        public virtual void DrawSpriteBatch(
            ISpriteBatch spriteBatch,
            int startIndex,
            int spriteCount,
            IDeviceBitmap bitmap,
            InterpolationMode interpolationMode,
            SpriteOptions spriteOptions)
        {
        }

        public virtual void EndDraw()
        {
        }

        /// <summary>
        /// opacityBrush may be null; the base never reads it, so an override must handle both the
        /// null and non-null cases.
        /// </summary>
        public virtual void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush? opacityBrush)
        {
        }

        public virtual void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
        {
        }

        public virtual void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IDeviceBrush brush,
            in RectFloat? destinationRectangle,
            in RectFloat? sourceRectangle)
        {
        }

        public virtual void FillRectangle(RectFloat rect, IDeviceBrush brush)
        {
        }

        /// <summary>
        /// Push and pop calls reach the sink unchecked; balancing clips and layers is up to the
        /// subclass.
        /// </summary>
        public virtual void PopAxisAlignedClip()
        {
        }

        public virtual void PopLayer()
        {
        }

        public virtual void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
        }

        /// <summary>
        /// The in modifier passes LayerParameters by readonly reference rather than as a copy; the
        /// base ignores it entirely.
        /// </summary>
        public virtual void PushLayer(in LayerParameters layerParameters, IDeviceLayer layer)
        {
        }

        public virtual void SetAntialiasMode(AntialiasMode antialiasMode)
        {
        }

        public virtual void SetPrimitiveBlend(PrimitiveBlend primitiveBlend)
        {
        }

        /// <summary>
        /// Ignored by default, like every other command.
        /// </summary>
        public virtual void SetTags(ulong tag1, ulong tag2)
        {
        }

        public virtual void SetTextAntialiasMode(TextAntialiasMode textAntialiasMode)
        {
        }

        public virtual void SetTextRenderingParameters(ITextRenderingParameters textRenderingParameters)
        {
        }

        /// <summary>
        /// Setters like this one store nothing in the base, so a subclass that later needs the
        /// current transform must save it in its override.
        /// </summary>
        public virtual void SetTransform(in Matrix3x2Float transform)
        {
        }

        public virtual void SetUnitMode(UnitMode unitMode)
        {
        }
    }
}
