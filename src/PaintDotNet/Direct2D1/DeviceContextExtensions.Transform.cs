using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    public static partial class DeviceContextExtensions
    {
        /// <summary>
        /// Sets the device context's transform to <paramref name="transform"/> and returns a scope
        /// that puts the previous transform back when disposed.
        /// </summary>
        public static PushTransformScope UseTransform(this IDeviceContext deviceContext, in Matrix3x2Float transform)
        {
            return new PushTransformScope(deviceContext, transform);
        }

        /// <summary>
        /// The same as <see cref="UseTransform(IDeviceContext, in Matrix3x2Float)"/>: sets the
        /// transform until the returned scope is disposed.
        /// </summary>
        public static PushTransformScope PushTransform(this IDeviceContext deviceContext, in Matrix3x2Float transform)
        {
            return UseTransform(deviceContext, in transform);
        }

        /// <summary>
        /// Combines <paramref name="transform"/> with the device context's current transform in the
        /// given order (or replaces it), and returns a scope that puts the previous transform back
        /// when disposed. Prepending makes the new matrix act first, in the current local space.
        /// </summary>
        public static PushTransformScope UseTransform(this IDeviceContext deviceContext, in Matrix3x2Float transform, MatrixMultiplyOrder order)
        {
            Matrix3x2Float oldTransform = deviceContext.Transform;
            Matrix3x2Float newTransform = order switch
            {
                MatrixMultiplyOrder.Prepend => transform * oldTransform,
                MatrixMultiplyOrder.Append => oldTransform * transform,
                MatrixMultiplyOrder.Replace => transform,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(order, nameof(order))
            };

            return new PushTransformScope(deviceContext, newTransform);
        }
    }
}
