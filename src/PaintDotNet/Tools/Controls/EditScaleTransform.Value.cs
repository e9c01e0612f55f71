using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.Tools.Controls
{
    partial class EditScaleTransform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new EditScaleTransform();
        }

        /// <summary>
        /// Scales BaseBounds by ScaleX and ScaleY (each kept away from zero) about the point that
        /// stays put: the handle opposite ScaleHandle, or the box centre with uniform scaling; then
        /// FinalTransform follows.
        /// </summary>
        public override Matrix3x2Double Value
        {
            get
            {
                RectDouble baseBounds = BaseBounds;
                TransformHandleType scaleHandle = ScaleHandle;
                Point2Double unitOffset = EnableUniformScaling
                    ? scaleHandle.GetUniformScalingUnitOffset()
                    : scaleHandle.GetOppositeScaleHandle().GetScaleHandleUnitOffset();
                Point2Double anchor = new Point2Double(
                    baseBounds.X + unitOffset.X * baseBounds.Width,
                    baseBounds.Y + unitOffset.Y * baseBounds.Height);
                Matrix3x2Double scaling = Matrix3x2Double.ScalingAt(ClampScale(ScaleX), ClampScale(ScaleY), anchor);
                return scaling * FinalTransform;
            }
        }
    }
}
