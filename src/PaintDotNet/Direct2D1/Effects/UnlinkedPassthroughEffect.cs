using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// A passthrough effect that does not have its input connected to the transform graph.
    /// This can be used to avoid cycles if a native effect needs the effect's input to determine its output and behavior.
    /// The input image can still be changed by setting the <see cref="Props.Input" /> property.
    /// </summary>
    internal sealed class UnlinkedPassthroughEffect : CustomEffect<UnlinkedPassthroughEffect.Props>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnlinkedPassthroughEffect"/> class and sets the input of the effect.
        /// </summary>
        /// <inheritdoc cref="UnlinkedPassthroughEffect(IDeviceEffectFactory)"/>
        public static UnlinkedPassthroughEffect Create(IDeviceEffectFactory factory, IDeviceImage input)
        {
            var effect = new UnlinkedPassthroughEffect(factory);
            // The input is set through the property rather than linked as a graph input, so it
            // stays outside the transform graph.
            effect.Properties.Input.Set(input, true);
            return effect;
        }

        /// <inheritdoc cref="CustomEffect{TProperties}.CustomEffect(IDeviceEffectFactory)"/>
        public UnlinkedPassthroughEffect(IDeviceEffectFactory factory) : base(factory)
        {
        }

        /// <inheritdoc cref="CustomEffect{TProperties}.Properties"/>
        public sealed class Props : CustomEffectProperties
        {
            /// <inheritdoc cref="CustomEffectProperties.CreateImpl"/>
            protected override CustomEffectImpl CreateImpl() => new Impl();

            /// <summary>
            /// Accesses the input of the effect.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);
        }

        internal sealed class Impl : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Stays null until OnInitialize runs, so Dispose can run before any transform exists.
            /// </summary>
            private PixelShaderTransform<Shader>? shaderTransform;

            /// <summary>
            /// Initializes a new instance of the <see cref="Impl"/> class.
            /// </summary>
            public Impl()
            {
            }

            #region Overrides

            /// <inheritdoc />
            protected override void Dispose(bool disposing)
            {
                this.DisposableIsFreed();

                // The transform is freed before base.Dispose, while the effect context it was
                // built from is still held.
                DisposableUtil.Free(ref shaderTransform, disposing);

                base.Dispose(disposing);
            }

            #endregion

            /// <inheritdoc />
            protected override void OnInitialize()
            {
                shaderTransform = new PixelShaderTransform<Shader>(EffectContext);
                // The only node in the graph. Its shader reads input 0, which
                // CreateInputAccessor(0) also targets.
                TransformGraph.SetSingleTransformNode(shaderTransform);

                base.OnInitialize();
            }

            [D2DInputCount(1), D2DInputSimple(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.WarningsAreErrors | D2D1CompileOptions.PackMatrixRowMajor)]
            [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
            internal readonly partial struct Shader : IPixelShader<Shader>
            {
                static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
                {
                    return PixelShaderTransforms.CreateDefault(in shader);
                }

                public Float4 Execute()
                {
                    // Returns the sampled input unchanged. Simple input, point filtering and
                    // trivial sampling give a one-to-one pixel copy.
                    return D2D.GetInput(0);
                }

                /// <summary>
                /// A stdcall entry point that native code can call to create the shader's effect
                /// instance.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<Shader>(effectImpl);
                }
            }
        }
    }
}
