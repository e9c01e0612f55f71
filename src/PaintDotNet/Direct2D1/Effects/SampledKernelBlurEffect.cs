/*
 * Defines a Direct2D custom effect that blurs its single input by summing weighted taps from an
 * arbitrary kernel. Props exposes the input and the kernel list. Impl builds a one-node transform
 * graph at initialization. Before each render, Impl either passes the input through unchanged or
 * packs the kernel into a 1D resource texture and shader constants. SampledKernelBlurShader
 * carries those constants and creates SampledKernelBlurTransform, which uses the kernel's integer
 * bounding rectangle to map input rectangles to the output rectangle.
 */
namespace PaintDotNet.Direct2D1.Effects;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

internal sealed partial class SampledKernelBlurEffect : CustomEffect<SampledKernelBlurEffect.Props>
{
    public SampledKernelBlurEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Sampled Kernel Blur";

        protected internal override string GetCategory() => EffectCategories.Filter;

        protected internal override string GetAuthor() => "Paint.NET";

        protected internal override string GetDescription() => "Blurs the image with an arbitrary kernel of weighted sample taps.";

        public EffectInputAccessor Input { get => this.CreateInputAccessor(index: 0); }

        /// <summary>
        /// The kernel is stored as a blob at property index 0, and Impl reads it back before every
        /// render.
        /// </summary>
        public EffectPropertyAccessor<IReadOnlyList<KernelSample>> Kernel
            => this.CreateReadOnlyListAsBlobPropertyAccessor<KernelSample>(0);
    }

    internal sealed class Impl : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<SampledKernelBlurShader>? shaderTransform;

        protected override void Dispose(bool disposing)
        {
            // The shader node is released before the base class disposes, passing on the same
            // disposing flag.
            DisposableUtil.Free(ref this.shaderTransform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // An empty starting kernel gives a weight sum of 0, so the effect renders as a
            // passthrough until a kernel is set.
            this.Properties.Kernel.SetValue([]);
            this.shaderTransform = new PixelShaderTransform<SampledKernelBlurShader>(this.EffectContext);
            this.TransformGraph.AddNode(this.shaderTransform);
            // Effect input 0 feeds input 0 of the shader node, matching the shader's single
            // declared input.
            this.TransformGraph.ConnectToEffectInput(0, this.shaderTransform, 0);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var kernel = this.Properties.Kernel.GetValue();
            double weightsSum = 0.0;

            foreach (var sample in kernel)
            {
                weightsSum += sample.Weight;
            }

            // A sum of zero or less, as with an empty kernel or with weights 1 and -1, gives
            // nothing to divide by, so the input is returned unchanged.
            if (weightsSum <= 0.0)
            {
                this.TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // We'll always be sampling via a point filter, so we need to adjust the sample coordinates
                // such that samples land at pixel centers (0.5, 0.5) rather than at pixel origins (0.0, 0.0)
                var kernel2 = KernelSampleHelpers.ConvertToPointSampleKernel(kernel, new Vector2Double(0.5, 0.5));

                // The bounds start at the opposite extremes so that the first sample sets all four
                // of them.
                int minX = int.MaxValue;
                int minY = int.MaxValue;
                int maxX = int.MinValue;
                int maxY = int.MinValue;

                using var pooledSampleInfos = PooledNativeList<Vector4Float>.Get(kernel2.Count);

                foreach (var sample in kernel2)
                {
                    // Pack the sample info into a Vector4Float, where X and Y are the sample offset and W is the weight
                    pooledSampleInfos.Add(new Vector4Float((Vector2Float)sample.XY, 0.0f, (float)sample.Weight));

                    // The int cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
                    int sampleX = (int)sample.XY.X;
                    int sampleY = (int)sample.XY.Y;

                    minX = int.Min(minX, sampleX);
                    minY = int.Min(minY, sampleY);
                    maxX = int.Max(maxX, sampleX);
                    maxY = int.Max(maxY, sampleY);
                }

                // The bounds go into the shader constants and, through CreateTransform, to the
                // transform's rectangle mapping.
                var samplingRectXYWH = RectInt32.FromEdges(minX, minY, maxX, maxY);

                using (var sampleInfos = pooledSampleInfos.AcquireExtent())
                using (var sampleInfosTexture = new PixelShaderResourceTexture1D(sampleInfos))
                {
                    // Index 1 must match the D2DResourceTextureIndex on the shader's sampleInfos
                    // field.
                    this.shaderTransform!.SetResourceTexture(resourceTextureIndex: 1, sampleInfosTexture);
                    // The arguments follow the shader's field order: sample count, weight sum
                    // (weights 1, 2 and 1 give 4) and bounding rectangle.
                    this.shaderTransform.SetConstants(new SampledKernelBlurShader(pooledSampleInfos.Count, (float)weightsSum, samplingRectXYWH));
                    this.TransformGraph.SetOutputNode(this.shaderTransform);
                }
            }

            // The base call runs on both the passthrough branch and the shader branch.
            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SampledKernelBlurShader : IPixelShader<SampledKernelBlurShader>
    {
        private readonly int samplesCount;
        private readonly float weightsSum;
        private readonly RectInt32 samplingRectXYWH;

        /// <summary>
        /// Each texel holds one tap as X offset, Y offset, an unused zero and weight, in kernel
        /// order.
        /// </summary>
        [D2DResourceTextureIndex(1)]
        [AutoConstructorIgnore]
        private readonly D2D1ResourceTexture1D<Float4> sampleInfos;

        /// <summary>
        /// The transform receives only the bounding rectangle, which is the only field its
        /// rectangle mapping needs.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SampledKernelBlurShader>.CreateTransform(in SampledKernelBlurShader shader)
        {
            return new SampledKernelBlurTransform(shader.samplingRectXYWH);
        }

        /// <summary>
        /// Native entry point, using the stdcall convention, that creates an instance of this
        /// shader effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateNativeEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SampledKernelBlurShader>(effectImpl);
    }

    private sealed partial class SampledKernelBlurTransform(RectInt32 samplingRect) : RefTrackedObject, IPixelShaderTransformImpl
    {
        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // Starting from Empty makes the result the union of only the mapped input rectangles,
            // so it stays empty when there are no inputs.
            outputRect = RectInt32.Empty;

            for (int i = 0; i < inputRects.Length; ++i)
            {
                this.MapInvalidRect(inputIndex: i, inputRects[i], out RectInt32 inflatedRect);
                outputRect = RectInt32.Union(outputRect, inflatedRect);
            }

            // A zero opaque subrectangle reports that no part of the output is known to be opaque.
            outputOpaqueSubRect = RectInt32.Zero;
        }
    }
}
