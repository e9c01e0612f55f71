/*
 * Adds the second drawing-context level on top of DrawingContext1, so geometry realizations can be
 * created and drawn. Each call checks access and then goes through the level-2 holder, while
 * level-1 members keep using the holder passed to the base.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    public static class DrawingContext2Extensions
    {
        /// <summary>
        /// Resolves the realization and brush sources to cached or newly created device resources,
        /// then draws with them.
        /// </summary>
        public static void DrawGeometryRealization(this IDrawingContext2 dc, IGeometryRealizationSource geometryRealization, IBrushSource brush)
        {
            IGeometryRealization dxGeometryRealization = dc.GetCachedOrCreateResource<IGeometryRealization>(geometryRealization);
            IBrush dxBrush = dc.GetCachedOrCreateResource<IBrush>(brush);

            dc.DrawGeometryRealization(dxGeometryRealization, dxBrush);
        }
    }

    public class DrawingContext2
        : DrawingContext1,
          IDrawingContext2
    {
        private CastOrRefHolder<IDrawingContext2> drawingContext2Ref;

        internal DrawingContext2(
            IDrawingContext parentContext,
            CastOrRefHolder<IDrawingContext1> drawingContext1Ref,
            CastOrRefHolder<IDrawingContext2> drawingContext2Ref)
            : base(parentContext, drawingContext1Ref)
        {
            this.drawingContext2Ref = drawingContext2Ref;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the level-2 holder first, and the base then releases the level-1 holder, so
            // holders are released from the highest level down.
            drawingContext2Ref.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// A null flattening tolerance is passed through unchanged for the wrapped context to
        /// handle.
        /// </summary>
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance)
        {
            VerifyAccess();
            return drawingContext2Ref.ObjectRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth, IStrokeStyle strokeStyle, float? flatteningTolerance)
        {
            VerifyAccess();
            return drawingContext2Ref.ObjectRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            VerifyAccess();
            drawingContext2Ref.ObjectRef.DrawGeometryRealization(geometryRealization, brush);
        }
    }
}
