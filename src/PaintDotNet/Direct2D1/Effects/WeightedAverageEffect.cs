using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Collections;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Averages all of its inputs with equal weight, as a running mean: input i is blended into the
/// mean of the inputs before it with weight 1/(i + 1). Supersampling effects render one partial
/// image per subpixel offset and resolve them with this effect; the caller sets InputCount.
/// </summary>
public sealed partial class WeightedAverageEffect
    : CustomEffect<WeightedAverageEffect.Props>
{
    public WeightedAverageEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <summary>
        /// At least one input, with no upper limit.
        /// </summary>
        protected override int? GetMinInputs() => 1;

        protected override int? GetMaxInputs() => int.MaxValue;
    }

    internal sealed partial class Impl : CustomEffectImpl<Props>
    {
        private PooledArrayList<PixelShaderTransform<RunningMeanShader>> meanTransforms;

        public Impl()
        {
            this.meanTransforms = PooledArrayList<PixelShaderTransform<RunningMeanShader>>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtil.FreeContents<PixelShaderTransform<RunningMeanShader>>(this.meanTransforms);
            }

            DisposableUtil.Free(ref this.meanTransforms, disposing);
            base.Dispose(disposing);
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            TransformGraph.Clear();

            int inputCount = TransformGraph.InputCount;
            if (inputCount == 1)
            {
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // One blend per input after the first; slots past the new count are freed first,
                // because shrinking Count drops them without disposing.
                int meanCount = inputCount - 1;
                for (int i = meanCount; i < this.meanTransforms.Count; ++i)
                {
                    this.meanTransforms[i]?.Dispose();
                }

                this.meanTransforms.Count = meanCount;

                for (int i = 0; i < meanCount; ++i)
                {
                    this.meanTransforms[i] ??= new(EffectContext);
                    this.meanTransforms[i].SetConstants(new RunningMeanShader(1.0f / (i + 2)));
                    TransformGraph.AddNode(this.meanTransforms[i]);

                    // Input 0 of the first blend is the first input; every later blend takes the
                    // mean so far.
                    if (i == 0)
                    {
                        TransformGraph.ConnectToEffectInput(0, this.meanTransforms[i], 0);
                    }
                    else
                    {
                        TransformGraph.ConnectNode(this.meanTransforms[i - 1], this.meanTransforms[i], 0);
                    }

                    TransformGraph.ConnectToEffectInput(i + 1, this.meanTransforms[i], 1);
                }

                TransformGraph.SetOutputNode(this.meanTransforms[meanCount - 1]);
            }

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputSimple(1)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct RunningMeanShader : IPixelShader<RunningMeanShader>
        {
            /// <summary>
            /// The weight of the new input: 1/(n + 1) where n inputs are already in the mean.
            /// </summary>
            private readonly float weight;

            static IPixelShaderTransformImpl IPixelShader<RunningMeanShader>.CreateTransform(in RunningMeanShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                return Blend(D2D.GetInput(0), D2D.GetInput(1), this.weight);
            }

            /// <summary>
            /// The mean of n inputs and one more: mean + (next - mean) * 1/(n + 1).
            /// </summary>
            internal static Float4 Blend(Float4 mean, Float4 next, float weight)
            {
                return Hlsl.Lerp(mean, next, weight);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<RunningMeanShader>(effectImpl);
        }
    }
}
