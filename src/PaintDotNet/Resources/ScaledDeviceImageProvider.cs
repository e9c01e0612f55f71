/*
 * Holds the settings for turning a source device-image provider into one scaled from one UI scale
 * factor to another, with a chosen interpolation mode, device color space and a caching flag that
 * defaults to true. Each instance reports a fixed version of 0 and refuses in-place updates, so a
 * resource it has handed out is never updated to a newer version.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Resources
{
    internal sealed partial class ScaledDeviceImageProvider
        : IResourceProvider<Direct2D1.IDeviceImage>
    {
        private readonly IResourceProvider<Direct2D1.IDeviceImage> source;
        private readonly UIScaleFactor sourceScale;
        private readonly UIScaleFactor targetScale;
        private readonly Direct2D1.Effects.AffineTransform2DInterpolationMode2 interpolationMode;
        private readonly Direct2D1.DeviceColorSpace colorSpace;
        private readonly bool cached;

        /// <summary>
        /// Generated once per instance, so two providers built with identical settings still carry
        /// distinct IDs.
        /// </summary>
        private readonly ResourceID resourceID = ResourceID.Generate();

        public ScaledDeviceImageProvider(
            IResourceProvider<Direct2D1.IDeviceImage> source,
            UIScaleFactor sourceScale,
            UIScaleFactor targetScale,
            Direct2D1.Effects.AffineTransform2DInterpolationMode2 interpolationMode,
            Direct2D1.DeviceColorSpace colorSpace,
            bool cached = true)
        {
            this.source = source;
            this.sourceScale = sourceScale;
            this.targetScale = targetScale;
            this.interpolationMode = interpolationMode;
            this.colorSpace = colorSpace;
            this.cached = cached;
        }

        public ResourceID ResourceID => resourceID;

        public long ResourceVersion => 0;

        public bool CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            return false;
        }
    }
}
