/*
 * Builds a Direct2D custom effect that multiplies a destination image's alpha by a mask image's
 * alpha, for either premultiplied or straight pixel data. Impl builds one transform graph with two
 * nodes, each fed by effect input 0 (destination) and input 1 (mask). The premultiplied node wraps
 * an existing AlphaMaskEffect, and the straight node runs a pixel shader that keeps the
 * destination colour and scales only its alpha. Before each render, the AlphaMode property picks
 * which node becomes the graph's output, so changing the mode never rewires inputs. Props exposes
 * the two inputs and the one enum property, whose default is Premultiplied.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Direct2D1.Extensions;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class AlphaMaskEffect2
        : CustomEffect<AlphaMaskEffect2.Props>
    {
        public AlphaMaskEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Sets both inputs and the mode right after base construction, so the effect is ready to
        /// draw without further property calls.
        /// </summary>
        public AlphaMaskEffect2(
            IDeviceEffectFactory factory, 
            IDeviceImage destination,
            IDeviceImage mask,
            AlphaMaskAlphaMode2 alphaMode = AlphaMaskAlphaMode2.Premultiplied)
            : this(factory)
        {
            this.Properties.Destination.Set(destination, true);
            this.Properties.Mask.Set(mask, true);
            this.Properties.AlphaMode.SetValue(alphaMode);
        }

        public sealed class Props 
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            /// <summary>
            /// Default for property index 0, shared by every instance through the AlphaMode
            /// accessor.
            /// </summary>
            private readonly static EffectPropertyValueSpec alphaModeSpec
                = new EffectPropertyValueSpec(AlphaMaskAlphaMode2.Premultiplied);

            protected internal override string GetDisplayName()
            {
                return "Alpha Mask 2";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Composite;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Applies an alpha mask to an image. Supports straight alpha format.";
            }

            /// <summary>
            /// Input indices 0 and 1 here must match the indices passed to ConnectToEffectInput in
            /// OnInitialize, or the images reach the wrong shader inputs.
            /// </summary>
            public EffectInputAccessor Destination => this.CreateInputAccessor(0);
            public EffectInputAccessor Mask => this.CreateInputAccessor(1);
            public EffectPropertyAccessor<AlphaMaskAlphaMode2> AlphaMode => this.CreateEnumPropertyAccessor<AlphaMaskAlphaMode2>(0, alphaModeSpec);
        }

        internal sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Both graph nodes are created once in OnInitialize and released in Dispose; only one
            /// is the output at a time.
            /// </summary>
            private AlphaMaskEffect? premultipliedAlphaMaskEffect;
            private ITransformNode premultipliedAlphaMaskTransform;

            private PixelShaderTransform<StraightAlphaMaskShader> straightAlphaMaskTransform;

            public Impl()
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.premultipliedAlphaMaskEffect, disposing);
                DisposableUtil.Free(ref this.premultipliedAlphaMaskTransform, disposing);

                DisposableUtil.Free(ref this.straightAlphaMaskTransform, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Starts the mode at Premultiplied so OnPrepareForRender finds a value that
                // matches one of its switch cases.
                this.Properties.AlphaMode.SetValue(AlphaMaskAlphaMode2.Premultiplied);

                this.premultipliedAlphaMaskEffect = new AlphaMaskEffect(this.EffectContext);
                this.premultipliedAlphaMaskTransform = this.EffectContext.CreateTransformNodeFromEffect(this.premultipliedAlphaMaskEffect);

                this.straightAlphaMaskTransform = new PixelShaderTransform<StraightAlphaMaskShader>(this.EffectContext);

                // Both nodes stay in the graph permanently, and the mode switch only moves the
                // output.
                this.TransformGraph.AddNode(this.premultipliedAlphaMaskTransform);
                this.TransformGraph.AddNode(this.straightAlphaMaskTransform);

                this.TransformGraph.ConnectToEffectInput(0, this.premultipliedAlphaMaskTransform, 0);
                this.TransformGraph.ConnectToEffectInput(1, this.premultipliedAlphaMaskTransform, 1);

                // The straight node reads the same two effect inputs as the premultiplied node, so
                // either can serve as output with identical wiring.
                this.TransformGraph.ConnectToEffectInput(0, this.straightAlphaMaskTransform, 0);
                this.TransformGraph.ConnectToEffectInput(1, this.straightAlphaMaskTransform, 1);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                AlphaMaskAlphaMode2 alphaMode = this.Properties.AlphaMode.GetValue();

                // Runs before each render, so a mode change takes effect on the next draw.
                switch (alphaMode)
                {
                    case AlphaMaskAlphaMode2.Premultiplied:
                        this.TransformGraph.SetOutputNode(this.premultipliedAlphaMaskTransform);
                        break;

                    case AlphaMaskAlphaMode2.Straight:
                        this.TransformGraph.SetOutputNode(this.straightAlphaMaskTransform);
                        break;

                    default:
                        // Any value other than the two handled ones, such as an out-of-range
                        // integer cast to the enum, stops the render with an exception.
                        throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(Props.AlphaMode));
                }

                base.OnPrepareForRender(changeType);
            }

            [D2DInputCount(2)]
            [D2DInputSimple(0), D2DInputDescription(0)]
            [D2DInputSimple(1), D2DInputDescription(1)]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct StraightAlphaMaskShader
                : IPixelShader<StraightAlphaMaskShader>
            {
                [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Parameter is required by interface.")]
                static IPixelShaderTransformImpl IPixelShader<StraightAlphaMaskShader>.CreateTransform(in StraightAlphaMaskShader shader)
                {
                    return PixelShaderTransforms.CreateDefault(shader);
                }

                /// <summary>
                /// Straight alpha stores colour independently of coverage, so only A is scaled.
                /// Example: dst (0.8, 0.4, 0.2, 1.0) with mask alpha 0.5 gives (0.8, 0.4, 0.2,
                /// 0.5); the mask's RGB is ignored.
                /// </summary>
                public Float4 Execute()
                {
                    Float4 dst = D2D.GetInput(0);
                    Float4 mask = D2D.GetInput(1);

                    return new Float4(dst.RGB, dst.A * mask.A);
                }

                /// <summary>
                /// Unmanaged stdcall entry point that native code can invoke to create this
                /// shader's effect, returning the status code from ComputeSharp's factory.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<StraightAlphaMaskShader>(effectImpl);
                }
            }
        }
    }
}
