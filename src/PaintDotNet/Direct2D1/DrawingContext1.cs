/*
 * Exposes a Direct2D device context's version-1 features behind IDrawingContext1. The blend mode
 * and the geometry-realization calls are forwarded to a held IDeviceContext1, and the base
 * DrawingContext manages the parent context. The context owns the holder it receives and disposes
 * it when the context itself is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using System.Drawing;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal class DrawingContext1
        : DrawingContext,
          IDrawingContext1
    {
        /// <summary>
        /// Every IDrawingContext1 member below goes through this holder's Ref.
        /// </summary>
        private RefHolder<IDeviceContext1> deviceContext1;

        /// <summary>
        /// Dispose later disposes this holder, so the caller hands its lifetime over to this
        /// context.
        /// </summary>
        internal DrawingContext1(IDeviceContext parentContext, RefHolder<IDeviceContext1> deviceContext1)
            : base(parentContext)
        {
            this.deviceContext1 = deviceContext1;
        }

        /// <summary>
        /// The holder is released only on explicit disposal, before the base class cleans up; a
        /// finalizer-driven call leaves it untouched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                deviceContext1.Dispose();
            }

            base.Dispose(disposing);
        }

        #region IDrawingContext1

        public PrimitiveBlend PrimitiveBlend
        {
            get
            {
                return deviceContext1.Ref.PrimitiveBlend;
            }

            set
            {
                deviceContext1.Ref.PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// A null flatteningTolerance is passed through as is, so the device context picks the
        /// tolerance.
        /// </summary>
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance)
        {
            return deviceContext1.Ref.CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth, IStrokeStyle? strokeStyle, float? flatteningTolerance)
        {
            return deviceContext1.Ref.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            deviceContext1.Ref.DrawGeometryRealization(geometryRealization, brush);
        }

        #endregion
    }
}
