using PaintDotNet.Direct2D;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The parameters of a pushed layer as the older generation's device context takes them
    /// (D2D1_LAYER_PARAMETERS1, with the version-1 layer options). It is a type of its own beside
    /// LayerParameters so that the older proxies, which forward both the render-target and the
    /// device-context PushLayer, can declare the two side by side.
    /// </summary>
    public struct LayerParameters1
    {
        private RectFloat contentBounds;
        public RectFloat ContentBounds
        {
            readonly get => this.contentBounds;
            set => this.contentBounds = value;
        }

        private IGeometry? geometricMask;
        public IGeometry? GeometricMask
        {
            readonly get => this.geometricMask;
            set => this.geometricMask = value;
        }

        private AntialiasMode maskAntialiasMode;
        public AntialiasMode MaskAntialiasMode
        {
            readonly get => this.maskAntialiasMode;
            set => this.maskAntialiasMode = value;
        }

        private Matrix3x2Float maskTransform;
        public Matrix3x2Float MaskTransform
        {
            readonly get => this.maskTransform;
            set => this.maskTransform = value;
        }

        private float opacity;
        public float Opacity
        {
            readonly get => this.opacity;
            set => this.opacity = value;
        }

        private IDeviceBrush? opacityBrush;
        public IDeviceBrush? OpacityBrush
        {
            readonly get => this.opacityBrush;
            set => this.opacityBrush = value;
        }

        private LayerOptions1 layerOptions;
        public LayerOptions1 LayerOptions
        {
            readonly get => this.layerOptions;
            set => this.layerOptions = value;
        }

        /// <summary>
        /// Null bounds become infinite bounds and a null mask transform the identity, so the
        /// defaults neither clip nor move the layer.
        /// </summary>
        public LayerParameters1(
            RectFloat? contentBounds = null,
            IGeometry? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
            Matrix3x2Float? maskTransform = null,
            float opacity = 1.0f,
            IDeviceBrush? opacityBrush = null,
            LayerOptions1 layerOptions = LayerOptions1.None)
        {
            this.contentBounds = contentBounds ?? RectFloat.Infinite;
            this.geometricMask = geometricMask;
            this.maskAntialiasMode = maskAntialiasMode;
            this.maskTransform = maskTransform ?? Matrix3x2Float.Identity;
            this.opacity = opacity;
            this.opacityBrush = opacityBrush;
            this.layerOptions = layerOptions;
        }

        /// <summary>
        /// LayerParameters holds the same fields, and its LayerOptions has the values of
        /// LayerOptions1 (InitializeFromBackground 1, IgnoreAlpha 2), so the flags pass as they are.
        /// </summary>
        public static implicit operator LayerParameters(in LayerParameters1 parameters)
            => new LayerParameters(
                parameters.contentBounds,
                parameters.geometricMask,
                parameters.maskAntialiasMode,
                parameters.maskTransform,
                parameters.opacity,
                parameters.opacityBrush,
                (PaintDotNet.Direct2D1.LayerOptions)parameters.layerOptions);
    }
}
