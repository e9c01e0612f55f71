/*
 * Adds the third drawing-context level. It only keeps the level-3 holder and releases it on
 * dispose ahead of the lower levels, with no drawing members of its own. All calls go through the
 * level-1 and level-2 holders of its bases.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    public class DrawingContext3
        : DrawingContext2
    {
        private CastOrRefHolder<IDrawingContext3> drawingContext3Ref;

        internal DrawingContext3(
            IDrawingContext parentContext,
            CastOrRefHolder<IDrawingContext1> drawingContext1Ref,
            CastOrRefHolder<IDrawingContext2> drawingContext2Ref,
            CastOrRefHolder<IDrawingContext3> drawingContext3Ref)
            : base(parentContext, drawingContext1Ref, drawingContext2Ref)
        {
            this.drawingContext3Ref = drawingContext3Ref;
        }

        protected override void Dispose(bool disposing)
        {
            drawingContext3Ref.Dispose();
            base.Dispose(disposing);
        }
    }
}
