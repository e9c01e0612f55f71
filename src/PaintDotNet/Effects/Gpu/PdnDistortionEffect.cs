using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// The base of the distortions that move pixels by a sample map (Bulge, Spherize, Waves): a
/// derived effect makes the sample map, which turns each output position into the source position
/// to read, and this base renders it through a <see cref="MultisampleMapRenderer"/>, with
/// Quality × Quality sample maps per pixel (each from a position spread over the pixel) that are
/// averaged. EdgeMode says what is read beyond the input's edges; the output covers the input's
/// bounds.
/// </summary>
public abstract class PdnDistortionEffect
    : DynamicEffect
{
    private protected PdnDistortionEffect(IDeviceContext deviceContext)
        : base(deviceContext)
    {
    }

    public new Props Properties => Unsafe.As<Props>(base.Properties);

    /// <summary>
    /// The properties every distortion has; a derived effect adds its own.
    /// </summary>
    public new abstract class Props
        : DynamicEffect.Props
    {
        internal static readonly DynamicImageValueProperty<PdnDistortionEdgeMode> EdgeModeProperty;
        internal static readonly DynamicImageValueProperty<int> QualityProperty;

        static Props()
        {
            // A derived effect may give EdgeMode another default (OverrideValuePropertyDefault).
            EdgeModeProperty = RegisterValueProperty(
                typeof(PdnDistortionEffect),
                nameof(EdgeMode),
                DynamicImagePropertyOptions.None,
                PdnDistortionEdgeMode.Transparent);

            // The range of the effects' quality setting; quality q renders q × q samples per pixel.
            QualityProperty = RegisterValueProperty(
                typeof(PdnDistortionEffect),
                nameof(Quality),
                DynamicImagePropertyOptions.None,
                2,
                1,
                5);
        }

        private protected Props(Impl impl)
            : base(impl)
        {
        }

        public override string Author => string.Empty;

        public InputAccessor Input => CreateInputAccessor(0);

        public ValuePropertyAccessor<PdnDistortionEdgeMode> EdgeMode => CreatePropertyAccessor(EdgeModeProperty);

        public ValuePropertyAccessor<int> Quality => CreatePropertyAccessor(QualityProperty);
    }

    /// <summary>
    /// Renders the input through the derived effect's sample maps. A derived Impl sets
    /// <see cref="MaxSampleOffset"/> before calling the base's <see cref="OnUpdatingOutput"/>, makes
    /// each sample map from the scene positions it is given and copies its properties into it.
    /// </summary>
    internal abstract class Impl<TProps>
        : DynamicEffect.Impl<TProps>,
          IMultisampleMapProvider
        where TProps : Props
    {
        private readonly Guid uniqueID = Guid.NewGuid();
        private MultisampleMapRenderer renderer;
        private CropEffect? crop;
        private Vector2Int32 maxSampleOffset = new Vector2Int32(int.MaxValue, int.MaxValue);

        protected Impl(Type ownerType, IDeviceContext deviceContext)
            : base(ownerType, deviceContext, 1, 1, 1)
        {
            this.renderer = new MultisampleMapRenderer(deviceContext);
        }

        protected override void DisposeImpl(bool disposing)
        {
            DisposableUtil.Free(ref this.crop, disposing);
            DisposableUtil.Free(ref this.renderer, disposing);
            base.DisposeImpl(disposing);
        }

        /// <summary>
        /// How far (in pixels, on each axis) a sample may be read from its output position; it
        /// tells Direct2D how much of the input an area of the output needs.
        /// </summary>
        protected Vector2Int32 MaxSampleOffset
        {
            get => this.maxSampleOffset;
            set => this.maxSampleOffset = value;
        }

        protected override void OnUpdatingOutput()
        {
            this.renderer.Properties.MaxSampleOffset = this.maxSampleOffset;
            base.OnUpdatingOutput();
        }

        protected override IDeviceImage? OnCreateOutput()
        {
            IDeviceImage? input = GetInputNoAddRef(0);
            if (input is null)
            {
                return null;
            }

            int quality = Math.Clamp(Properties.Quality.GetValue(), 1, 5);

            this.renderer.SetInput(0, input);
            // PdnDistortionEdgeMode has the values of SampleMapEdgeMode.
            this.renderer.Properties.EdgeMode.SetValue((SampleMapEdgeMode)Properties.EdgeMode.GetValue());
            this.renderer.Properties.SampleCount.SetValue(quality * quality);
            this.renderer.UpdateOutput(this);

            this.crop ??= new CropEffect(DeviceContext);
            this.crop.Properties.Input.Set(this.renderer);
            this.crop.Properties.Rect.SetValue(GetCachedInputLocalBounds(0));

            return this.crop.CreateRef();
        }

        protected abstract IDeviceImage OnCreateSampleMap(IDeviceContext deviceContext, int sampleMapIndex, int sampleMapCount, IDeviceImage scenePosition);

        protected abstract void OnUpdateSampleMap(IDeviceContext deviceContext, IDeviceImage sampleMap, int sampleMapIndex, int sampleMapCount);

        Guid IMultisampleMapProvider.UniqueID => this.uniqueID;

        /// <summary>
        /// Where in its pixel sample map <paramref name="sampleMapIndex"/> reads, from the pixel's
        /// centre: the maps are laid on an n × n grid over the pixel (n the smallest whole number
        /// with n² ≥ the count), each at the centre of its cell, so one map reads at the centre
        /// and four at (±¼, ±¼).
        /// </summary>
        Vector2Float IMultisampleMapProvider.GetSampleMapSubPixelOffset(int sampleMapIndex, int sampleMapCount)
        {
            int gridSize = (int)Math.Ceiling(Math.Sqrt(Math.Max(sampleMapCount, 1)));
            int x = sampleMapIndex % gridSize;
            int y = sampleMapIndex / gridSize;

            return new Vector2Float(
                ((x + 0.5f) / gridSize) - 0.5f,
                ((y + 0.5f) / gridSize) - 0.5f);
        }

        IDeviceImage IMultisampleMapProvider.CreateSampleMap(IDeviceContext deviceContext, int sampleMapIndex, int sampleMapCount, IDeviceImage scenePosition)
        {
            return OnCreateSampleMap(deviceContext, sampleMapIndex, sampleMapCount, scenePosition);
        }

        void IMultisampleMapProvider.UpdateSampleMap(IDeviceContext deviceContext, IDeviceImage sampleMap, int sampleMapIndex, int sampleMapCount)
        {
            OnUpdateSampleMap(deviceContext, sampleMap, sampleMapIndex, sampleMapCount);
        }
    }
}
