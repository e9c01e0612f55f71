/*
 * Averages several copies of the input shifted by a fixed distance at evenly spaced angles. Impl
 * builds a chain of an alpha conversion, a transparent-edge border, the pixel shader and a
 * conversion back. Each render clamps Fragments and Distance, converts Angle to radians and packs
 * the three into the Shader constants. The shader sums one input sample per fragment around the
 * pixel and divides by the count.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Fragment: the mean of Fragments copies of the image, each moved Distance pixels in directions
/// spread evenly around the circle (the first at Angle).
/// </summary>
public sealed partial class PdnFragmentEffect
    : CustomEffect<PdnFragmentEffect.Props>
{
    public PdnFragmentEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// At least two fragments. Together with the clamp in OnPrepareForRender, this means the
        /// shader's division by the count never sees zero.
        /// </summary>
        private static readonly EffectPropertyValueSpec fragmentsSpec = new(4, 2, 200);
        private static readonly EffectPropertyValueSpec distanceSpec = new(8, 0, 400);
        private static readonly EffectPropertyValueSpec angleSpec = new(0f, 0f, 360f);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnFragmentAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Fragment";

        protected internal override string GetCategory() => EffectCategories.Filter;

        protected internal override string GetDescription() => "Averages copies of the image moved in a circle, which looks like a broken lens.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<int> Fragments => CreateInt32PropertyAccessor(0, fragmentsSpec);

        public EffectPropertyAccessor<int> Distance => CreateInt32PropertyAccessor(1, distanceSpec);

        /// <summary>
        /// Degrees, counter-clockwise from the positive x axis.
        /// </summary>
        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(2, angleSpec);

        public EffectPropertyAccessor<PdnFragmentAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnFragmentAlphaMode>(3, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Graph nodes owned by this Impl, created in OnInitialize and released in Dispose before
        /// the base class.
        /// </summary>
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<BorderEffect2>? border;
        private EffectTransform<PixelShaderEffect<Shader>>? shader;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.convertInputAlpha, disposing);
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.shader, disposing);
            DisposableUtil.Free(ref this.convertOutputAlpha, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.Fragments.SetValue(4);
            this.Properties.Distance.SetValue(8);
            this.Properties.Angle.SetValue(0f);
            this.Properties.AlphaMode.SetValue(PdnFragmentAlphaMode.Premultiplied);

            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);

            // Copies moved past the edge are transparent there.
            this.border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Transparent);

            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            int fragments = Math.Clamp(this.Properties.Fragments.GetValue(), 2, 200);
            // Distance is a whole number of pixels. At 0 every copy lands on the pixel itself, so
            // the output equals the input.
            int distance = Math.Clamp(this.Properties.Distance.GetValue(), 0, 400);
            // Angle is only converted, not clamped; only its cosine and sine matter in the shader,
            // so values outside 0 to 360 wrap.
            float angle = this.Properties.Angle.GetValue() * (MathF.PI / 180f);
            bool straight = this.Properties.AlphaMode.GetValue() == PdnFragmentAlphaMode.Straight;

            // The copies are averaged premultiplied, so straight input is premultiplied first.
            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.StraightToPremultiplied : ConvertAlphaMode.Passthrough);
            // Converting back after the average returns pixels in the same alpha mode the caller
            // supplied.
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.PremultipliedToStraight : ConvertAlphaMode.Passthrough);

            // The int distance becomes the shader's float field, and fragments passes through
            // unchanged as the loop count.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(fragments, distance, angle));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        private readonly int fragments;
        private readonly float distance;
        private readonly float angle;

        public Shader(int fragments, float distance, float angle)
        {
            this.fragments = fragments;
            this.distance = distance;
            this.angle = angle;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            // Input 0 uses point filtering, so a copy whose offset is not a whole pixel reads the
            // nearest pixel without blending.
            float2 position = D2D.GetScenePosition().XY;
            float4 sum = float4.Zero;
            // A full turn in radians split evenly, so 4 fragments give a quarter turn between
            // copies.
            float step = 6.2831853f / fragments;

            for (int i = 0; i < this.fragments; ++i)
            {
                // Worked example: 4 fragments, Angle 0 and Distance 8 put the copies at offsets
                // (8, 0), (0, -8), (-8, 0) and (0, 8).
                float a = this.angle + (step * i);
                // Scene y grows downwards, so a counter-clockwise angle has a negative y.
                sum += D2D.SampleInputAtPosition(0, position + (new float2(Hlsl.Cos(a), -Hlsl.Sin(a)) * this.distance));
            }

            // Copies that land past the image edge add transparent pixels, so near the border the
            // mean loses opacity rather than repeating edge colour.
            return sum / fragments;
        }
    }
}
