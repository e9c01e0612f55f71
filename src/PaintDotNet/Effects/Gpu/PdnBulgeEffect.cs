using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu;

using Rendering = PaintDotNet.Rendering;

/// <summary>
/// Distorts the image by swelling (Bulge) or shrinking (Squeeze) an area resembling a lens.
/// </summary>
public sealed class PdnBulgeEffect
    : PdnDistortionEffect
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PdnBulgeEffect"/> class given the specified device context.
    /// </summary>
    /// <param name="deviceContext">The Direct2D device context to use.</param>
    public PdnBulgeEffect(Direct2D1.IDeviceContext deviceContext)
        : base(deviceContext)
    {
    }

    /// <summary>
    /// Gets the interface for manipulating this effect's properties.
    /// </summary>
    public new Props Properties => Unsafe.As<Props>(base.Properties);

    /// <summary>
    /// Each instance gets its own Impl bound to the device context that the effect was created
    /// with.
    /// </summary>
    private protected override Direct2D1.DynamicImage.Impl CreateImpl(Type ownerType, Direct2D1.IDeviceContext deviceContext) => new Impl(ownerType, deviceContext);

    /// <summary>
    /// Used to access the properties of <see cref="PdnBulgeEffect"/>.
    /// </summary>
    public sealed class Props
        : PdnDistortionEffect.Props
    {
        internal static readonly Direct2D1.DynamicImageValueProperty<float> StrengthProperty;
        internal static readonly Direct2D1.DynamicImageValueProperty<Rendering.Point2Float> CenterProperty;
        internal static readonly Direct2D1.DynamicImageValueProperty<float> DiameterProperty;

        static Props()
        {
            // Strength runs from -3 (squeeze) to +1 (bulge), with 0 leaving the image unchanged;
            // the default 0.45 gives a moderate bulge.
            StrengthProperty = Direct2D1.DynamicImage.RegisterValueProperty(
                typeof(PdnBulgeEffect),
                nameof(Strength),
                value: 0.45f,
                minValue: -3.0f,
                maxValue: +1.0f);

            // The default centre (500, 500) with diameter 1000 covers a 1000 x 1000 pixel area
            // starting at the origin.
            CenterProperty = Direct2D1.DynamicImage.RegisterValueProperty(
                typeof(PdnBulgeEffect),
                nameof(Center),
                value: new Rendering.Point2Float(500.0f, 500.0f));

            // A minimum of 1 keeps the diameter positive, so the radius used by the distortion is
            // never zero.
            DiameterProperty = Direct2D1.DynamicImage.RegisterValueProperty(
                typeof(PdnBulgeEffect),
                nameof(Diameter),
                value: 1000.0f,
                minValue: 1.0f,
                maxValue: float.MaxValue);

            // Change the default EdgeMode to Clamp
            Direct2D1.DynamicImage.OverrideValuePropertyDefault(
                EdgeModeProperty,
                typeof(PdnBulgeEffect),
                PdnDistortionEdgeMode.Clamp);
        }

        internal Props(Impl impl)
            : base(impl)
        {
        }

        /// <inheritdoc/>
        public override string DisplayName => PdnResources.GetString("BulgeEffect.Name");

        /// <inheritdoc/>
        public override string Category => Direct2D1.EffectCategories.Filter;

        /// <inheritdoc/>
        public override string Description => "Makes part of the image swell or shrink, as if the image had been stretched or squeezed.";

        /// <summary>
        /// Gets an accessor for the bulge (positive values) or squeeze (negative values) strength.
        /// </summary>
        public Direct2D1.DynamicImage.ValuePropertyAccessor<float> Strength => CreatePropertyAccessor(StrengthProperty);

        /// <summary>
        /// Gets an accessor for the Center property. This positions the center of the bulge/squeeze.
        /// </summary>
        public Direct2D1.DynamicImage.ValuePropertyAccessor<Rendering.Point2Float> Center => CreatePropertyAccessor(CenterProperty);

        /// <summary>
        /// Gets an accessor for the Diameter property. This is the diameter of the bulge/squeeze, in pixels.
        /// </summary>
        public Direct2D1.DynamicImage.ValuePropertyAccessor<float> Diameter => CreatePropertyAccessor(DiameterProperty);
    }

    /// <summary>
    /// Holds the GPU-side state; it keeps the sample maps in step with the public properties.
    /// </summary>
    internal sealed class Impl
        : PdnDistortionEffect.Impl<Props>
    {
        public Impl(Type ownerType, Direct2D1.IDeviceContext deviceContext)
            : base(ownerType, deviceContext)
        {
        }

        protected override Direct2D1.DynamicImage.Props CreateProperties() => new Props(this);

        protected override void OnUpdatingOutput()
        {
            var thePropStrength = Properties.Strength.GetValue();
            var thePropDiameter = Properties.Diameter.GetValue();

            // The largest distance a sample may be taken from its output pixel depends only on
            // strength and diameter, so it is recomputed before each output update; it must be set
            // before base.OnUpdatingOutput, which presumably uses it.
            MaxSampleOffset = PdnBulgeSampleMap.GetMaxSampleOffset(
                thePropStrength,
                thePropDiameter);

            base.OnUpdatingOutput();
        }

        protected override Direct2D1.IDeviceImage OnCreateSampleMap(Direct2D1.IDeviceContext deviceContext, int sampleMapIndex, int sampleMapCount, Direct2D1.IDeviceImage scenePosition)
        {
            var result = new PdnBulgeSampleMap(deviceContext);

            // The sample map reads scene positions from this image to decide where each output
            // pixel samples from.
            result.Properties.ScenePosition.Set(scenePosition);

            return result;
        }

        protected override void OnUpdateSampleMap(Direct2D1.IDeviceContext deviceContext, Direct2D1.IDeviceImage sampleMap, int sampleMapIndex, int sampleMapCount)
        {
            // The cast holds because OnCreateSampleMap only ever creates PdnBulgeSampleMap
            // instances.
            UpdateSampleMap(deviceContext, (PdnBulgeSampleMap)sampleMap, sampleMapIndex, sampleMapCount);
        }

        private void UpdateSampleMap(Direct2D1.IDeviceContext deviceContext, PdnBulgeSampleMap sampleMap, int sampleMapIndex, int sampleMapCount)
        {
            // Every sample map gets the same strength, centre and diameter, so the index and count
            // are not used; all three must be copied on each update or the maps render stale
            // values.
            sampleMap.Properties.Strength.SetValue(Properties.Strength.GetValue());
            sampleMap.Properties.Center.SetValue(Properties.Center.GetValue());
            sampleMap.Properties.Diameter.SetValue(Properties.Diameter.GetValue());
        }
    }
}
