/*
 * Each mode maps to a one-node transform graph. Props holds the mode, and Impl reads it on every
 * render preparation, clearing and rebuilding the graph only when the mode differs from the last
 * one built. The three pixel shaders each return a new value for the pixel at the output's
 * position. Their transforms are created on first use and kept until disposal, while Passthrough
 * uses no shader and forwards input 0.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Converts one image between straight and premultiplied alpha, or passes it through. Effects that
/// work on straight colour put one in front of their shaders and one behind, and pick the modes
/// from the alpha mode of their input.
/// </summary>
public sealed partial class ConvertAlphaEffect
    : CustomEffect<ConvertAlphaEffect.Props>
{
    public ConvertAlphaEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Creates the effect and sets input 0 and Mode in one step. The mode can still be changed
    /// afterwards, and the graph follows it at the next render preparation.
    /// </summary>
    public ConvertAlphaEffect(IDeviceEffectFactory factory, IDeviceImage input, ConvertAlphaMode mode)
        : this(factory)
    {
        Properties.Input.Set(input);
        Properties.Mode.SetValue(mode);
    }

    public sealed class Props : CustomEffectProperties
    {
        /// <summary>
        /// Default for Mode; OnInitialize writes the same Passthrough value.
        /// </summary>
        private static readonly EffectPropertyValueSpec modeSpec = new(ConvertAlphaMode.Passthrough);

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Property index 0; a new effect passes its input through until a mode is set.
        /// </summary>
        public EffectPropertyAccessor<ConvertAlphaMode> Mode => CreateEnumPropertyAccessor<ConvertAlphaMode>(0, modeSpec);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    internal sealed partial class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Each is created by OnPrepareForRender the first time its mode is chosen, then reused,
        /// and all three are freed in Dispose.
        /// </summary>
        private PixelShaderTransform<PremultiplyShader>? premultiplyTransform;
        private PixelShaderTransform<UnpremultiplyShader>? unpremultiplyTransform;
        private PixelShaderTransform<OpaqueShader>? opaqueTransform;

        /// <summary>
        /// The mode the graph was last built for; null until the first render.
        /// </summary>
        private ConvertAlphaMode? graphMode;

        public Impl()
        {
        }

        /// <summary>
        /// Frees the three cached transforms, then lets the base class dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.premultiplyTransform, disposing);
            DisposableUtil.Free(ref this.unpremultiplyTransform, disposing);
            DisposableUtil.Free(ref this.opaqueTransform, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stores Passthrough as the starting mode before the base initialization runs.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.Mode.SetValue(ConvertAlphaMode.Passthrough);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            ConvertAlphaMode mode = Properties.Mode.GetValue();

            // The graph is rebuilt only when the mode changes; each mode keeps its own transform
            // once made, so switching back and forth does not reload shaders.
            if (mode != this.graphMode)
            {
                // Clearing first removes the previous mode's node or passthrough before the new
                // one is set.
                TransformGraph.Clear();

                switch (mode)
                {
                    case ConvertAlphaMode.Premultiply:
                        this.premultiplyTransform ??= new PixelShaderTransform<PremultiplyShader>(EffectContext);
                        TransformGraph.SetSingleTransformNode(this.premultiplyTransform);
                        break;

                    case ConvertAlphaMode.UnPremultiply:
                        this.unpremultiplyTransform ??= new PixelShaderTransform<UnpremultiplyShader>(EffectContext);
                        TransformGraph.SetSingleTransformNode(this.unpremultiplyTransform);
                        break;

                    case ConvertAlphaMode.Opaque:
                        this.opaqueTransform ??= new PixelShaderTransform<OpaqueShader>(EffectContext);
                        TransformGraph.SetSingleTransformNode(this.opaqueTransform);
                        break;

                    case ConvertAlphaMode.Passthrough:
                        // Input 0 goes straight to the output with no shader pass.
                        TransformGraph.SetPassthroughGraph(0);
                        break;

                    default:
                        // An unknown mode throws here, before graphMode is updated, so the next
                        // preparation tries the build again.
                        throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
                }

                // Recorded only after a successful build. For example, Premultiply, then Opaque,
                // then Premultiply rebuilds three times but creates only two transforms.
                this.graphMode = mode;
            }

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct PremultiplyShader : IPixelShader<PremultiplyShader>
        {
            /// <summary>
            /// The default transform suffices because the shader reads only the same pixel of its
            /// one input, which its attributes declare as simple, point-sampled input with trivial
            /// sampling.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<PremultiplyShader>.CreateTransform(in PremultiplyShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Straight (0.8, 0.4, 0.2, 0.5) becomes (0.4, 0.2, 0.1, 0.5).
                Float4 input = D2D.GetInput(0);
                return new Float4(input.RGB * input.A, input.A);
            }

            /// <summary>
            /// Native stdcall entry point through which Direct2D creates the effect for this
            /// shader; it hands the work to D2D1PixelShaderEffect.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<PremultiplyShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct UnpremultiplyShader : IPixelShader<UnpremultiplyShader>
        {
            static IPixelShaderTransformImpl IPixelShader<UnpremultiplyShader>.CreateTransform(in UnpremultiplyShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // A fully transparent pixel has no colour to recover, so it stays (0, 0, 0, 0)
                // instead of dividing by zero.
                Float4 input = D2D.GetInput(0);
                // Otherwise each colour channel is divided by alpha, so (0.4, 0.2, 0.1, 0.5)
                // becomes (0.8, 0.4, 0.2, 0.5), undoing PremultiplyShader.
                return input.A == 0
                    ? new Float4(0, 0, 0, 0)
                    : new Float4(input.RGB / input.A, input.A);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<UnpremultiplyShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct OpaqueShader : IPixelShader<OpaqueShader>
        {
            static IPixelShaderTransformImpl IPixelShader<OpaqueShader>.CreateTransform(in OpaqueShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Premultiplied (0.4, 0.2, 0.1, 0.5) becomes (0.4, 0.2, 0.1, 1): the pixel as
                // seen over black.
                Float4 input = D2D.GetInput(0);
                return new Float4(input.RGB, 1);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<OpaqueShader>(effectImpl);
        }
    }
}
