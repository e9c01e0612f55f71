/*
 * Adds the first extended drawing-context level on top of IDrawingContext. DrawingContext1
 * forwards blend state and opacity-mask fills to the wrapped IDrawingContext1 held in a
 * CastOrRefHolder, checking access before each call. The extension methods add source-based and
 * scoped forms that work on any IDrawingContext1.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    public static class DrawingContext1Extensions
    {
        /// <summary>
        /// Resolves both sources to device resources through the context's cache before drawing.
        /// The double-precision rectangles are narrowed to float, and a null rectangle stays null.
        /// </summary>
        public static void FillOpacityMask(this IDrawingContext1 dc, IDeviceBitmapSource opacityMask, IBrushSource brush, RectDouble? dstRect = null, RectDouble? srcRect = null)
        {
            IDeviceBitmap dxOpacityMask = dc.GetCachedOrCreateResource<IDeviceBitmap>(opacityMask);
            IBrush dxBrush = dc.GetCachedOrCreateResource<IBrush>(brush);
            dc.FillOpacityMask(dxOpacityMask, dxBrush, (RectFloat?)dstRect, (RectFloat?)srcRect);
        }

        public static PrimitiveBlendScope UsePrimitiveBlend(this IDrawingContext1 dc, PrimitiveBlend newBlend)
        {
            return new PrimitiveBlendScope(dc, newBlend);
        }

        /// <summary>
        /// Meant for a using block: it records the current blend and switches to the new one, and
        /// Dispose puts the old one back.
        /// </summary>
        public struct PrimitiveBlendScope : IDisposable
        {
            private IDrawingContext1 dc;
            private PrimitiveBlend oldBlend;

            public PrimitiveBlendScope(IDrawingContext1 dc, PrimitiveBlend newBlend)
            {
                this.oldBlend = dc.PrimitiveBlend;

                if (newBlend != this.oldBlend)
                {
                    this.dc = dc;
                    this.dc.PrimitiveBlend = newBlend;
                }
                else
                {
                    // A null dc marks that nothing was changed, so Dispose leaves the blend alone
                    // when the requested blend already matched.
                    this.dc = null;
                }
            }

            public void Dispose()
            {
                if (dc != null)
                {
                    dc.PrimitiveBlend = this.oldBlend;
                    // Clearing dc makes a second Dispose do nothing.
                    dc = null;
                }
            }
        }
    }

    public class DrawingContext1
        : DrawingContext,
          IDrawingContext1
    {
        private CastOrRefHolder<IDrawingContext1> drawingContext1Ref;

        internal DrawingContext1(IDrawingContext parentContext, CastOrRefHolder<IDrawingContext1> drawingContext1Ref)
            : base(parentContext)
        {
            this.drawingContext1Ref = drawingContext1Ref;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the level-1 holder before the base context is disposed.
            drawingContext1Ref.Dispose();
            base.Dispose(disposing);
        }

        public PrimitiveBlend PrimitiveBlend
        {
            get
            {
                // Every member checks access first, then calls through ObjectRef on the wrapped
                // context.
                VerifyAccess();
                return drawingContext1Ref.ObjectRef.PrimitiveBlend;
            }
            set
            {
                VerifyAccess();
                drawingContext1Ref.ObjectRef.PrimitiveBlend = value;
            }
        }

        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect, RectFloat? srcRect)
        {
            VerifyAccess();
            drawingContext1Ref.ObjectRef.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }
    }
}
