/*
 * Exposes a two-input blend as a custom Direct2D effect: the properties hold the destination and
 * source images plus a blend mode and an alpha mode. Impl wires a single pixel-shader transform
 * into the effect's graph. On each prepare for rendering, Impl validates both enum properties and
 * packs them as integers into the shader's constants. Per pixel, the shader turns both inputs into
 * straight colours, blends each channel, composites the result source-over, and returns it in the
 * alpha form the inputs came in.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Blends the source over the destination with the blend modes the built-in blend effect lacks
    /// (BlendMode2), in premultiplied or straight alpha.
    /// </summary>
    public sealed partial class BlendEffect2
        : CustomEffect<BlendEffect2.Props>
    {
        public BlendEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public BlendEffect2(
            IDeviceEffectFactory factory,
            IDeviceImage destination,
            IDeviceImage source,
            BlendMode2 mode,
            BlendAlphaMode2 alphaMode = BlendAlphaMode2.Premultiplied)
            : this(factory)
        {
            this.Properties.Destination.Set(destination, true);
            this.Properties.Source.Set(source, true);
            this.Properties.Mode.SetValue(mode);
            this.Properties.AlphaMode.SetValue(alphaMode);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            private static readonly EffectPropertyValueSpec modeSpec
                = new EffectPropertyValueSpec(BlendMode2.Additive);

            private static readonly EffectPropertyValueSpec alphaModeSpec
                = new EffectPropertyValueSpec(BlendAlphaMode2.Premultiplied);

            protected internal override string GetDisplayName()
            {
                return "Blend 2";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Composite;
            }

            protected internal override string GetDescription()
            {
                return "Blends two images with additional blend modes. Supports straight alpha format.";
            }

            public EffectInputAccessor Destination => this.CreateInputAccessor(0);
            public EffectInputAccessor Source => this.CreateInputAccessor(1);
            /// <summary>
            /// Property indices 0 and 1; the specs give Additive and Premultiplied as defaults, the
            /// same values OnInitialize writes.
            /// </summary>
            public EffectPropertyAccessor<BlendMode2> Mode => this.CreateEnumPropertyAccessor<BlendMode2>(0, modeSpec);
            public EffectPropertyAccessor<BlendAlphaMode2> AlphaMode => this.CreateEnumPropertyAccessor<BlendAlphaMode2>(1, alphaModeSpec);
        }

        internal sealed partial class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Created once in OnInitialize and kept as the graph's only node; OnPrepareForRender
            /// replaces its constants.
            /// </summary>
            private PixelShaderTransform<BlendShader>? blendTransform;

            public Impl()
            {
            }

            /// <summary>
            /// Releases the shader transform created in OnInitialize before the base class
            /// disposes.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.blendTransform, disposing);
                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                this.Properties.Mode.SetValue(BlendMode2.Additive);
                this.Properties.AlphaMode.SetValue(BlendAlphaMode2.Premultiplied);

                // Input 0 is the destination, input 1 the source.
                this.blendTransform = new PixelShaderTransform<BlendShader>(this.EffectContext);
                this.TransformGraph.SetSingleTransformNode(this.blendTransform);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                BlendMode2 mode = this.Properties.Mode.GetValue();
                // The uint cast rejects negative values too: -1 becomes 4294967295, which is above
                // XorInt16, so one comparison limits the mode to 0 through XorInt16's value.
                if ((uint)mode > (uint)BlendMode2.XorInt16)
                {
                    throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(Props.Mode));
                }

                BlendAlphaMode2 alphaMode = this.Properties.AlphaMode.GetValue();
                if (alphaMode != BlendAlphaMode2.Premultiplied && alphaMode != BlendAlphaMode2.Straight)
                {
                    throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(Props.AlphaMode));
                }

                // The shader takes plain ints, so the mode goes in as its numeric value and the
                // alpha mode as a 1/0 flag; both are rewritten on every prepare, so property
                // changes reach the shader.
                this.blendTransform!.SetConstants(new BlendShader(
                    (int)mode,
                    (alphaMode == BlendAlphaMode2.Premultiplied) ? 1 : 0));

                base.OnPrepareForRender(changeType);
            }

            [D2DInputCount(2)]
            [D2DInputSimple(0), D2DInputDescription(0)]
            [D2DInputSimple(1), D2DInputDescription(1)]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct BlendShader
                : IPixelShader<BlendShader>
            {
                private readonly int mode;
                private readonly int premultiplied;

                public BlendShader(int mode, int premultiplied)
                {
                    this.mode = mode;
                    this.premultiplied = premultiplied;
                }

                static IPixelShaderTransformImpl IPixelShader<BlendShader>.CreateTransform(in BlendShader shader)
                {
                    return PixelShaderTransforms.CreateDefault(shader);
                }

                public Float4 Execute()
                {
                    Float4 dst = D2D.GetInput(0);
                    Float4 src = D2D.GetInput(1);

                    // The blend functions work on straight colours.
                    Float3 dstColor = dst.RGB;
                    Float3 srcColor = src.RGB;
                    if (this.premultiplied != 0)
                    {
                        // A fully transparent pixel has no recoverable colour, so it becomes black
                        // and the division by zero is skipped.
                        dstColor = (dst.A > 0) ? dstColor / dst.A : new Float3(0, 0, 0);
                        srcColor = (src.A > 0) ? srcColor / src.A : new Float3(0, 0, 0);
                    }

                    // Each colour channel is blended on its own; alpha takes no part in Blend.
                    Float3 blended = new Float3(
                        Blend(this.mode, dstColor.X, srcColor.X),
                        Blend(this.mode, dstColor.Y, srcColor.Y),
                        Blend(this.mode, dstColor.Z, srcColor.Z));

                    // Source-over with the blend result where both images cover the pixel:
                    // premultiplied result = (1-As)*Ad*Cd + (1-Ad)*As*Cs + As*Ad*B(Cd, Cs).
                    float outA = src.A + dst.A - (src.A * dst.A);
                    // With As = Ad = 0.5, outA = 0.5 + 0.5 - 0.25 = 0.75, and each of the three
                    // terms has weight 0.25, giving 0.25 * (Cd + Cs + B) as the premultiplied
                    // colour.
                    Float3 outColor =
                        ((1 - src.A) * dst.A * dstColor) +
                        ((1 - dst.A) * src.A * srcColor) +
                        (src.A * dst.A * blended);

                    if (this.premultiplied != 0)
                    {
                        return new Float4(outColor, outA);
                    }

                    // Straight output divides the premultiplied sum back by outA. For alphas in
                    // 0..1, outA is 0 only when both inputs are transparent, and then the pixel is
                    // all zeros.
                    return (outA > 0) ? new Float4(outColor / outA, outA) : new Float4(0, 0, 0, 0);
                }

                /// <summary>
                /// mode is the int set in OnPrepareForRender; any value past 6 takes the XorInt16
                /// branch, and the validation there admits only that one mode.
                /// </summary>
                private static float Blend(int mode, float d, float s)
                {
                    if (mode == 0) // Additive
                    {
                        return Hlsl.Min(d + s, 1);
                    }
                    else if (mode == 1) // Reflect
                    {
                        // The s >= 1 test returns 1 before the division by 1 - s can reach zero.
                        // Example: d = 0.5, s = 0.5 gives 0.25 / 0.5 = 0.5.
                        return (s >= 1) ? 1 : Hlsl.Min((d * d) / (1 - s), 1);
                    }
                    else if (mode == 2) // Glow
                    {
                        // Reflect with the operands swapped, guarded on d instead.
                        return (d >= 1) ? 1 : Hlsl.Min((s * s) / (1 - d), 1);
                    }
                    else if (mode == 3) // Negation
                    {
                        // Example: d = 0.8, s = 0.6 gives 1 - |1 - 1.4| = 0.6; the result peaks at
                        // 1 when d + s is exactly 1.
                        return 1 - Hlsl.Abs(1 - d - s);
                    }
                    else if (mode == 4) // Min
                    {
                        return Hlsl.Min(d, s);
                    }
                    else if (mode == 5) // Max
                    {
                        return Hlsl.Max(d, s);
                    }
                    else if (mode == 6) // XorInt8
                    {
                        // Channels are rounded to 8-bit integers, XORed bitwise and scaled back: d
                        // = 1, s = 0.2 gives 255 ^ 51 = 204, so 0.8.
                        int x = (int)Hlsl.Round(d * 255) ^ (int)Hlsl.Round(s * 255);
                        return x / 255.0f;
                    }
                    else // XorInt16
                    {
                        // Works like the 8-bit case, at 16-bit precision with 65535 as full scale.
                        int x = (int)Hlsl.Round(d * 65535) ^ (int)Hlsl.Round(s * 65535);
                        return x / 65535.0f;
                    }
                }

                /// <summary>
                /// UnmanagedCallersOnly with stdcall lets native code call this through a function
                /// pointer; it creates the Direct2D effect instance for BlendShader through
                /// ComputeSharp.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<BlendShader>(effectImpl);
                }
            }
        }
    }
}
