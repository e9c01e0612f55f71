using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Resources
{
    /// <summary>
    /// The resource itself: the source image (made through its own provider) scaled by the ratio
    /// of the target to the source scale factor with the chosen interpolation, and, for scRGB,
    /// converted from the source's sRGB.
    /// </summary>
    partial class ScaledDeviceImageProvider
    {
        public IObjectRef CreateResource(IServiceProvider services)
        {
            IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();
            IDeviceImage image = (IDeviceImage)this.source.CreateResource(services);

            float scale = (float)(this.targetScale.Scale / this.sourceScale.Scale);

            if (scale != 1.0f)
            {
                AffineTransform2DInterpolationMode mode = GetInterpolationMode(this.interpolationMode, scale > 1.0f);
                var transform = new AffineTransform2DEffect(deviceContext, image, Matrix3x2Float.Scaling(scale, scale), mode, BorderMode.Soft);
                image.Dispose();
                image = transform;
            }

            if (this.colorSpace == DeviceColorSpace.ScRgb)
            {
                using IDeviceColorContext srgb = deviceContext.CreateColorContext(DeviceColorSpace.Srgb);
                using IDeviceColorContext scRgb = deviceContext.CreateColorContext(DeviceColorSpace.ScRgb);
                var colorManagement = new ColorManagementEffect(deviceContext, image, srgb, scRgb);
                image.Dispose();
                image = colorManagement;
            }

            return image;
        }

        public void UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            // CanUpdateResource is always false: a changed provider is a new resource.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The built-in effect's mode for the newer names: the combined modes pick by direction
        /// (up or down), the multisampled ones use the effect's multisample linear.
        /// </summary>
        private static AffineTransform2DInterpolationMode GetInterpolationMode(AffineTransform2DInterpolationMode2 mode, bool scalingUp)
        {
            switch (mode)
            {
                case AffineTransform2DInterpolationMode2.NearestNeighborUpLinearDown:
                    return scalingUp ? AffineTransform2DInterpolationMode.NearestNeighbor : AffineTransform2DInterpolationMode.Linear;

                case AffineTransform2DInterpolationMode2.NearestNeighborUpLinearMultisample4xDown:
                    return scalingUp ? AffineTransform2DInterpolationMode.NearestNeighbor : AffineTransform2DInterpolationMode.MultiSampleLinear;

                case AffineTransform2DInterpolationMode2.LinearMultisample4x:
                case AffineTransform2DInterpolationMode2.LinearMultisample16x:
                    return scalingUp ? AffineTransform2DInterpolationMode.Linear : AffineTransform2DInterpolationMode.MultiSampleLinear;

                case AffineTransform2DInterpolationMode2.Multisample16x:
                    return AffineTransform2DInterpolationMode.MultiSampleLinear;

                default:
                    return (AffineTransform2DInterpolationMode)mode;
            }
        }
    }
}
