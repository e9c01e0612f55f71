/*
 * Applies a per-channel gamma-style transfer to a Direct2D image: each of red, green, blue and
 * alpha becomes sign(c)·|c|^exponent·amplitude + offset, optionally clamped afterwards. Props
 * exposes the input and 18 indexed properties. Impl builds its sub-effects and transform nodes
 * once in OnInitialize. On each OnPrepareForRender it rebuilds the transform graph as a chain:
 * unpremultiply, then exponent, amplitude and offset shaders, then clamp and premultiply. Each
 * shader joins the chain only when its constants differ from identity. Clamp needs ClampOutput,
 * and premultiply needs the Premultiplied alpha mode. The three shader structs each carry one
 * Float4 constant and do one arithmetic step per pixel.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.TransformImpls;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static PaintDotNet.Direct2D1.Effects.GammaTransferEffect2;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed partial class GammaTransferEffect2
        : CustomEffect<Props>
    {
        /// <summary>
        /// Adds no state of its own; all configuration lives in Props and all graph construction in
        /// Impl.
        /// </summary>
        public GammaTransferEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Each accessor is addressed by a fixed integer index, 0 through 17, so indices must stay
        /// distinct and match their getter. The paired value spec gives each property's default.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            /// <summary>
            /// Supplies the Impl that turns these property values into a transform graph at render
            /// preparation.
            /// </summary>
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return "Gamma Transfer 2";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Color;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Similar to Gamma Transfer, but allows specifying the alpha format of the input and output.";
            }

            /// <summary>
            /// The single image input; Impl wires it to inputAsStraightTransform through
            /// ConnectToEffectInput(0, …).
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Amplitude and exponent default to 1 and offset to 0, which are the identity values
            /// that OnPrepareForRender tests for, so with defaults none of the three shaders enters
            /// the graph.
            /// </summary>
            private static readonly EffectPropertyValueSpec redAmplitudeValueSpec = new(1.0f);
            public EffectPropertyAccessor<float> RedAmplitude => CreateFloatPropertyAccessor(0, redAmplitudeValueSpec);

            private static readonly EffectPropertyValueSpec redExponentValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> RedExponent => CreateFloatPropertyAccessor(1, redExponentValueSpec);

            private static readonly EffectPropertyValueSpec redOffsetValueSpec = new(0.0f);
            public EffectPropertyAccessor<float> RedOffset => CreateFloatPropertyAccessor(2, redOffsetValueSpec);

            /// <summary>
            /// A disabled channel has its exponent and amplitude forced to 1 and its offset to 0,
            /// whatever the other three properties hold.
            /// </summary>
            private static readonly EffectPropertyValueSpec redDisableValueSpec = new (false);
            public EffectPropertyAccessor<bool> RedDisable => CreateBooleanPropertyAccessor(3, redDisableValueSpec);

            private static readonly EffectPropertyValueSpec greenAmplitudeValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> GreenAmplitude => CreateFloatPropertyAccessor(4, greenAmplitudeValueSpec);

            private static readonly EffectPropertyValueSpec greenExponentValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> GreenExponent => CreateFloatPropertyAccessor(5, greenExponentValueSpec);

            private static readonly EffectPropertyValueSpec greenOffsetValueSpec = new (0.0f);
            public EffectPropertyAccessor<float> GreenOffset => CreateFloatPropertyAccessor(6, greenOffsetValueSpec);

            private static readonly EffectPropertyValueSpec greenDisableValueSpec = new (false);
            public EffectPropertyAccessor<bool> GreenDisable => CreateBooleanPropertyAccessor(7, greenDisableValueSpec);

            private static readonly EffectPropertyValueSpec blueAmplitudeValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> BlueAmplitude => CreateFloatPropertyAccessor(8, blueAmplitudeValueSpec);

            private static readonly EffectPropertyValueSpec blueExponentValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> BlueExponent => CreateFloatPropertyAccessor(9, blueExponentValueSpec);

            private static readonly EffectPropertyValueSpec blueOffsetValueSpec = new (0.0f);
            public EffectPropertyAccessor<float> BlueOffset => CreateFloatPropertyAccessor(10, blueOffsetValueSpec);

            private static readonly EffectPropertyValueSpec blueDisableValueSpec = new (false);
            public EffectPropertyAccessor<bool> BlueDisable => CreateBooleanPropertyAccessor(11, blueDisableValueSpec);

            private static readonly EffectPropertyValueSpec alphaAmplitudeValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> AlphaAmplitude => CreateFloatPropertyAccessor(12, alphaAmplitudeValueSpec);

            private static readonly EffectPropertyValueSpec alphaExponentValueSpec = new (1.0f);
            public EffectPropertyAccessor<float> AlphaExponent => CreateFloatPropertyAccessor(13, alphaExponentValueSpec);

            private static readonly EffectPropertyValueSpec alphaOffsetValueSpec = new (0.0f);
            public EffectPropertyAccessor<float> AlphaOffset => CreateFloatPropertyAccessor(14, alphaOffsetValueSpec);

            private static readonly EffectPropertyValueSpec alphaDisableValueSpec = new (false);
            public EffectPropertyAccessor<bool> AlphaDisable => CreateBooleanPropertyAccessor(15, alphaDisableValueSpec);

            /// <summary>
            /// Off by default, so results may fall outside [0, 1] unless the caller turns this on.
            /// </summary>
            private static readonly EffectPropertyValueSpec clampOutputValueSpec = new (false);
            public EffectPropertyAccessor<bool> ClampOutput => CreateBooleanPropertyAccessor(16, clampOutputValueSpec);

            /// <summary>
            /// Impl only compares against Premultiplied; any other value skips both the
            /// unpremultiply and the premultiply steps, so the input is taken as already straight
            /// and the output is left straight.
            /// </summary>
            private static readonly EffectPropertyValueSpec alphaModeValueSpec = new (GammaTransferAlphaMode2.Premultiplied);
            public EffectPropertyAccessor<GammaTransferAlphaMode2> AlphaMode => CreateEnumPropertyAccessor<GammaTransferAlphaMode2>(17, alphaModeValueSpec);
        }

        /// <summary>
        /// Owns the sub-effects and nodes that OnPrepareForRender links into a fresh chain each
        /// time properties change.
        /// </summary>
        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Effect and node are kept as a pair: the effect holds settings such as Enabled, while
            /// the node wrapping it is what the transform graph links.
            /// </summary>
            private UnPremultiplyEffect2? inputAsStraightEffect = null;
            private ITransformNode? inputAsStraightTransform = null;

            /// <summary>
            /// The three shader transforms are created once and reused; only their constants are
            /// replaced per render preparation.
            /// </summary>
            private PixelShaderTransform<ExponentShader>? exponentTransform = null;

            private PixelShaderTransform<AmplitudeShader>? amplitudeTransform = null;

            private PixelShaderTransform<OffsetShader>? offsetTransform = null;

            private ClampEffect? clampEffect = null;
            private ITransformNode? clampTransform = null;

            private PremultiplyEffect2? outputAsPremultipliedEffect = null;
            private ITransformNode? outputAsPremultipliedTransform = null;

            public Impl()
            {
            }

            /// <summary>
            /// Releases every sub-effect and node before base disposal.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                inputAsStraightEffect.Free(disposing);
                inputAsStraightTransform.Free(disposing);

                exponentTransform.Free(disposing);

                amplitudeTransform.Free(disposing);

                offsetTransform.Free(disposing);

                clampEffect.Free(disposing);
                clampTransform.Free(disposing);

                outputAsPremultipliedEffect.Free(disposing);
                outputAsPremultipliedTransform.Free(disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                inputAsStraightEffect = new UnPremultiplyEffect2(this.EffectContext);

                clampEffect = new ClampEffect(this.EffectContext);
                // Straight alpha is correct here because by the clamp stage pixels are always
                // straight: either the input was straight or the unpremultiply node has run.
                clampEffect.Properties.AlphaMode.SetValue(ClampAlphaMode.Straight);

                outputAsPremultipliedEffect = new PremultiplyEffect2(this.EffectContext);

                // Writes the same values as the value specs, so a freshly initialized effect
                // starts at the identity transfer with premultiplied alpha.
                Properties.RedAmplitude.SetValue(1.0f);
                Properties.RedExponent.SetValue(1.0f);
                Properties.RedOffset.SetValue(0.0f);
                Properties.RedDisable.SetValue(false);

                Properties.GreenAmplitude.SetValue(1.0f);
                Properties.GreenExponent.SetValue(1.0f);
                Properties.GreenOffset.SetValue(0.0f);
                Properties.GreenDisable.SetValue(false);

                Properties.BlueAmplitude.SetValue(1.0f);
                Properties.BlueExponent.SetValue(1.0f);
                Properties.BlueOffset.SetValue(0.0f);
                Properties.BlueDisable.SetValue(false);

                Properties.AlphaAmplitude.SetValue(1.0f);
                Properties.AlphaExponent.SetValue(1.0f);
                Properties.AlphaOffset.SetValue(0.0f);
                Properties.AlphaDisable.SetValue(false);

                Properties.ClampOutput.SetValue(false);

                Properties.AlphaMode.SetValue(GammaTransferAlphaMode2.Premultiplied);

                // Nodes are made only after the wrapped effects exist and are configured; they are
                // reused across every graph rebuild.
                this.inputAsStraightTransform = this.EffectContext.CreateTransformNodeFromEffect(this.inputAsStraightEffect);

                this.exponentTransform = new(this.EffectContext);

                this.amplitudeTransform = new(this.EffectContext);

                this.offsetTransform = new(this.EffectContext);

                this.clampTransform = this.EffectContext.CreateTransformNodeFromEffect(this.clampEffect);

                this.outputAsPremultipliedTransform = this.EffectContext.CreateTransformNodeFromEffect(this.outputAsPremultipliedEffect);

                base.OnInitialize();
            }

            /// <summary>
            /// Reads all properties first, then rebuilds the whole graph, so the chain always
            /// reflects the current values.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                float redAmplitude = Properties.RedAmplitude.GetValue();
                float redExponent = Properties.RedExponent.GetValue();
                float redOffset = Properties.RedOffset.GetValue();
                bool redDisable = Properties.RedDisable.GetValue();

                float greenAmplitude = Properties.GreenAmplitude.GetValue();
                float greenExponent = Properties.GreenExponent.GetValue();
                float greenOffset = Properties.GreenOffset.GetValue();
                bool greenDisable = Properties.GreenDisable.GetValue();

                float blueAmplitude = Properties.BlueAmplitude.GetValue();
                float blueExponent = Properties.BlueExponent.GetValue();
                float blueOffset = Properties.BlueOffset.GetValue();
                bool blueDisable = Properties.BlueDisable.GetValue();

                float alphaAmplitude = Properties.AlphaAmplitude.GetValue();
                float alphaExponent = Properties.AlphaExponent.GetValue();
                float alphaOffset = Properties.AlphaOffset.GetValue();
                bool alphaDisable = Properties.AlphaDisable.GetValue();

                bool clampOutput = Properties.ClampOutput.GetValue();
                var alphaMode = Properties.AlphaMode.GetValue();

                // Clearing first ensures a stage skipped this time, such as a shader whose
                // constants returned to identity, doesn't stay linked from a previous build.
                TransformGraph.Clear();

                // The node is toggled instead of dropped, so the chain always has a first node
                // tied to effect input 0 and a valid output even when every later stage is
                // skipped.
                inputAsStraightEffect.Properties.Enabled.SetValue(alphaMode == GammaTransferAlphaMode2.Premultiplied);

                TransformGraph.AddNode(inputAsStraightTransform);
                TransformGraph.ConnectToEffectInput(0, inputAsStraightTransform, 0);
                // lastTransform tracks the tail of the chain; each stage added below connects from
                // it and then becomes the new tail.
                var lastTransform = inputAsStraightTransform;

                // Each shader is skipped when every channel is either disabled or at its identity value.
                // Each shader runs all four channels (the uniform packs RGBA), but the
                // disable/identity values for the off channels are baked in here so the HLSL
                // doesn't need a per-channel branch.
                var exponentConstants = new Vector4Float(
                    redDisable ? 1.0f : redExponent,
                    greenDisable ? 1.0f : greenExponent,
                    blueDisable ? 1.0f : blueExponent,
                    alphaDisable ? 1.0f : alphaExponent);
                // Example: RedExponent 2.2 with RedDisable true gives 1.0 for red; if the other
                // channels are at 1 too, the vector equals One and the exponent shader is left
                // out.
                if (exponentConstants != Vector4Float.One)
                {
                    // Safe.As hands the four floats to the shader as its Float4 constant; the
                    // channel order x, y, z, w is red, green, blue, alpha.
                    this.exponentTransform!.SetConstants(new ExponentShader(Safe.As<Vector4Float, Float4>(ref exponentConstants)));
                    TransformGraph.AddNode(this.exponentTransform);
                    TransformGraph.ConnectNode(lastTransform, this.exponentTransform, 0);
                    lastTransform = this.exponentTransform;
                }

                // Amplitude runs after the exponent, so for c = 0.5, exponent 2, amplitude 2 and
                // offset 0.1 the chain gives 0.25, then 0.5, then 0.6.
                var amplitudeConstants = new Vector4Float(
                    redDisable ? 1.0f : redAmplitude,
                    greenDisable ? 1.0f : greenAmplitude,
                    blueDisable ? 1.0f : blueAmplitude,
                    alphaDisable ? 1.0f : alphaAmplitude);
                if (amplitudeConstants != Vector4Float.One)
                {
                    this.amplitudeTransform!.SetConstants(new AmplitudeShader(Safe.As<Vector4Float, Float4>(ref amplitudeConstants)));
                    TransformGraph.AddNode(this.amplitudeTransform);
                    TransformGraph.ConnectNode(lastTransform, this.amplitudeTransform, 0);
                    lastTransform = amplitudeTransform;
                }

                // The identity for an add is 0, not 1, so disabled channels get 0 here and the
                // skip test compares against Zero.
                var offsetConstants = new Vector4Float(
                    redDisable ? 0.0f : redOffset,
                    greenDisable ? 0.0f : greenOffset,
                    blueDisable ? 0.0f : blueOffset,
                    alphaDisable ? 0.0f : alphaOffset);
                if (offsetConstants != Vector4Float.Zero)
                {
                    this.offsetTransform!.SetConstants(new OffsetShader(Safe.As<Vector4Float, Float4>(ref offsetConstants)));
                    TransformGraph.AddNode(this.offsetTransform);
                    TransformGraph.ConnectNode(lastTransform, this.offsetTransform, 0);
                    lastTransform = this.offsetTransform;
                }

                // Clamping happens before re-premultiplying, so the premultiply step sees alpha
                // already bounded by the clamp.
                if (clampOutput)
                {
                    TransformGraph.AddNode(this.clampTransform);
                    TransformGraph.ConnectNode(lastTransform, this.clampTransform, 0);
                    lastTransform = this.clampTransform;
                }

                // Mirrors the unpremultiply toggle above: only a premultiplied input is converted
                // back, so output alpha format matches input.
                if (alphaMode == GammaTransferAlphaMode2.Premultiplied)
                {
                    TransformGraph.AddNode(outputAsPremultipliedTransform);
                    TransformGraph.ConnectNode(lastTransform, outputAsPremultipliedTransform, 0);
                    lastTransform = outputAsPremultipliedTransform;
                }

                // With identity constants, no clamp and straight mode, the output is the input
                // node alone.
                TransformGraph.SetOutputNode(lastTransform);

                base.OnPrepareForRender(changeType);
            }
        }


        /// <summary>
        /// Per channel this computes <c>sign(c) * |c|^exponent</c>.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DPixelOptions(pixelOptions: D2D1PixelOptions.TrivialSampling)]
        [AutoConstructor]
        internal readonly partial struct ExponentShader
            : IPixelShader<ExponentShader>
        {
            /// <summary>
            /// Per-channel exponents in RGBA order; disabled channels hold 1, set by
            /// OnPrepareForRender.
            /// </summary>
            private readonly Float4 exponent;

            /// <summary>
            /// Uses the default pixel-shader transform; the input description asks for point
            /// filtering.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<ExponentShader>.CreateTransform(in ExponentShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                var c = D2D.GetInput(0);
                // Taking the power of |c| avoids a negative base, and Sign restores the sign. For
                // example, c = -0.5 with exponent 2 gives 0.25 × -1 = -0.25, and c = 0 gives 0
                // because Sign(0) is 0.
                return Hlsl.Pow(Hlsl.Abs(c), this.exponent) * (Float4)Hlsl.Sign(c);
            }

            /// <summary>
            /// Native-callable stdcall entry that creates this shader's effect and returns the int
            /// status from CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateExponentShaderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ExponentShader>(effectImpl);
            }
        }

        /// <summary>Per-channel multiply.</summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DPixelOptions(pixelOptions: D2D1PixelOptions.TrivialSampling)]
        [AutoConstructor]
        internal readonly partial struct AmplitudeShader
            : IPixelShader<AmplitudeShader>
        {
            /// <summary>
            /// Per-channel multipliers in RGBA order; disabled channels hold 1.
            /// </summary>
            private readonly Float4 amplitude;

            static IPixelShaderTransformImpl IPixelShader<AmplitudeShader>.CreateTransform(in AmplitudeShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                var c = D2D.GetInput(0);
                // Alpha is scaled like the colour channels, so an alpha amplitude other than 1
                // changes transparency.
                return c * this.amplitude;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateAmplitudeShaderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<AmplitudeShader>(effectImpl);
            }
        }

        /// <summary>Per-channel add.</summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct OffsetShader
            : IPixelShader<OffsetShader>
        {
            /// <summary>
            /// Per-channel addends in RGBA order; disabled channels hold 0.
            /// </summary>
            private readonly Float4 offset;

            static IPixelShaderTransformImpl IPixelShader<OffsetShader>.CreateTransform(in OffsetShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                var c = D2D.GetInput(0);
                // Adding can push channels below 0 or above 1; only the optional clamp stage later
                // in the chain bounds them.
                return c + this.offset;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateOffsetShaderEffect(void** effectImpl)
            {
                // Same creation path as the other two shaders, specialized for OffsetShader.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<OffsetShader>(effectImpl);
            }
        }
    }
}
