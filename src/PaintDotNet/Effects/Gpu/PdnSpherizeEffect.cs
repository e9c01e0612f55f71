/*
 * Defines a GPU spherize distortion as a property-driven image. It registers Amount, Center and
 * Radius with their ranges. Its Impl turns these values into a PdnSpherizeSampleMap, which maps
 * each scene position back to the source position to read from. OnUpdatingOutput first bounds how
 * far a sample may move and then hands off to the base distortion pipeline. That pipeline requests
 * sample maps through OnCreateSampleMap and refreshes their parameters through OnUpdateSampleMap.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed class PdnSpherizeEffect
        : PdnDistortionEffect
    {
        public PdnSpherizeEffect(IDeviceContext deviceContext)
            : base(deviceContext)
        {
        }

        /// <summary>
        /// Unsafe.As does no type check, so this is valid only because Impl.CreateProperties always
        /// builds the nested Props type.
        /// </summary>
        public new Props Properties => Unsafe.As<Props>(base.Properties);

        private protected override DynamicImage.Impl CreateImpl(Type ownerType, IDeviceContext deviceContext)
        {
            return new Impl(ownerType, deviceContext);
        }

        public sealed class Props
            : PdnDistortionEffect.Props
        {
            internal static readonly DynamicImageValueProperty<float> AmountProperty;
            internal static readonly DynamicImageValueProperty<Point2Float> CenterProperty;
            internal static readonly DynamicImageValueProperty<float> RadiusProperty;

            static Props()
            {
                // The sign of Amount picks which mapping curve the shader uses, and its magnitude
                // blends that curve with the identity mapping.
                AmountProperty = DynamicImage.RegisterValueProperty(
                    typeof(PdnSpherizeEffect),
                    nameof(Amount),
                    DynamicImagePropertyOptions.None,
                    defaultValue: 50f,
                    minimumValue: -100f,
                    maximumValue: 100f);

                // The shader subtracts Center directly from scene positions, so it is in scene
                // pixel coordinates rather than a fraction of the image size.
                CenterProperty = DynamicImage.RegisterValueProperty(
                    typeof(PdnSpherizeEffect),
                    nameof(Center),
                    DynamicImagePropertyOptions.None,
                    defaultValue: new Point2Float(0.0f, 0.0f));

                // Radius, in scene pixels, sets the size of the affected disc; pixels at or beyond
                // it keep their own position.
                RadiusProperty = DynamicImage.RegisterValueProperty(
                    typeof(PdnSpherizeEffect),
                    nameof(Radius),
                    DynamicImagePropertyOptions.None,
                    defaultValue: 100f,
                    minimumValue: 1f,
                    maximumValue: float.MaxValue);

                // Only this effect's default edge mode becomes Clamp; other distortion effects
                // keep the base default.
                DynamicImage.OverrideValuePropertyDefault(
                    PdnDistortionEffect.Props.EdgeModeProperty,
                    typeof(PdnSpherizeEffect),
                    PdnDistortionEdgeMode.Clamp);
            }

            internal Props(Impl impl)
                : base(impl)
            {
            }

            public override string DisplayName => PdnResources.GetString("SpherizeEffect.Name");

            public override string Category => EffectCategories.Filter;

            public override string Description => "Maps the image onto a sphere and projects it back as if viewed head-on, so it bulges outward or pinches inward the way a photo looks when wrapped around a glass ball.";

            public ValuePropertyAccessor<float> Amount => CreatePropertyAccessor(AmountProperty);
            public ValuePropertyAccessor<Point2Float> Center => CreatePropertyAccessor(CenterProperty);
            public ValuePropertyAccessor<float> Radius => CreatePropertyAccessor(RadiusProperty);
        }

        internal sealed class Impl
            : PdnDistortionEffect.Impl<Props>
        {
            public Impl(Type ownerType, IDeviceContext deviceContext)
                : base(ownerType, deviceContext)
            {
            }

            /// <summary>
            /// Returning this Props type is what the Unsafe.As cast in Properties relies on.
            /// </summary>
            protected override DynamicImage.Props CreateProperties()
            {
                return new Props(this);
            }

            /// <summary>
            /// MaxSampleOffset is assigned before base.OnUpdatingOutput runs, so it already
            /// reflects the current Amount and Radius during that call; for example, Amount 50 and
            /// Radius 100 give (12, 12).
            /// </summary>
            protected override void OnUpdatingOutput()
            {
                MaxSampleOffset = PdnSpherizeSampleMap.GetMaxSampleOffset(
                    Properties.Amount.GetValue(),
                    Properties.Radius.GetValue());

                base.OnUpdatingOutput();
            }

            /// <summary>
            /// The new map is wired only to the scene-position image here; its shader parameters
            /// are filled in later by OnUpdateSampleMap.
            /// </summary>
            protected override IDeviceImage OnCreateSampleMap(
                IDeviceContext deviceContext,
                int sampleMapIndex,
                int sampleMapCount,
                IDeviceImage scenePosition)
            {
                // Inverse sample position that GPU can convert scene position to source position
                var sampleMap = new PdnSpherizeSampleMap(deviceContext);
                sampleMap.Properties.ScenePosition.Set(scenePosition, true);
                return sampleMap;
            }

            protected override void OnUpdateSampleMap(
                IDeviceContext deviceContext,
                IDeviceImage sampleMap,
                int sampleMapIndex,
                int sampleMapCount)
            {
                // The cast holds because every sample map comes from OnCreateSampleMap, which
                // creates only PdnSpherizeSampleMap instances.
                UpdateSampleMap(deviceContext, (PdnSpherizeSampleMap)sampleMap, sampleMapIndex, sampleMapCount);
            }

            private void UpdateSampleMap(
                IDeviceContext deviceContext,
                PdnSpherizeSampleMap sampleMap,
                int sampleMapIndex,
                int sampleMapCount)
            {
                // Amount is clamped to the -100..100 range the shader expects, and Radius is kept
                // above zero because the shader takes its reciprocal.
                sampleMap.Properties.Amount.SetValue(Math.Clamp(Properties.Amount.GetValue(), -100.0f, 100.0f));
                sampleMap.Properties.Center.SetValue(Properties.Center.GetValue());
                sampleMap.Properties.Radius.SetValue(Math.Clamp(Properties.Radius.GetValue(), float.Epsilon, float.MaxValue));
            }
        }
    }
}
