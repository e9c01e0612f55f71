/*
 * Implements a Gaussian blur as two one-dimensional convolution passes, horizontal then vertical,
 * chained in the effect's transform graph. OnInitialize builds the graph once: effect input feeds
 * hConvolve, which feeds vConvolve. Each OnPrepareForRender reads and clamps the three properties,
 * rebuilds both kernels from the standard deviation and support, and picks the edge mode. A
 * standard deviation of zero skips both passes and routes the input straight to the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class GaussianBlurConvolutionEffect
    : CustomEffect<GaussianBlurConvolutionEffect.Props>
{
    public GaussianBlurConvolutionEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    internal static float StandardDeviationMax => 250.0f;

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Default 3, range 0 to StandardDeviationMax; OnPrepareForRender clamps to the same range.
        /// </summary>
        private static readonly EffectPropertyValueSpec standardDeviationSpec
            = new(3.0f, 0.0f, StandardDeviationMax);

        /// <summary>
        /// Multiplier on the standard deviation that sets the kernel radius; clamped to 1..6 at
        /// render time.
        /// </summary>
        private static readonly EffectPropertyValueSpec supportSpec
            = new(3.0f, 1.0f, 6.0f);

        /// <summary>
        /// Soft maps to transparent edges at render time; any other value maps to mirrored edges.
        /// </summary>
        private static readonly EffectPropertyValueSpec borderModeSpec
            = new(Direct2D1.BorderMode.Soft);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> StandardDeviation => CreateFloatPropertyAccessor(0, standardDeviationSpec);

        public EffectPropertyAccessor<float> Support => CreateFloatPropertyAccessor(1, supportSpec);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(2, borderModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Both transforms stay null until OnInitialize, so OnPrepareForRender relies on
        /// initialization having run first.
        /// </summary>
        private EffectTransform<ConvolveMatrixEffect2>? hConvolve;
        private EffectTransform<ConvolveMatrixEffect2>? vConvolve;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref hConvolve, disposing);
            DisposableUtil.Free(ref vConvolve, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // allocate

            Properties.StandardDeviation.SetValue(3.0f);
            Properties.Support.SetValue(3.0f);
            Properties.BorderMode.SetValue(Direct2D1.BorderMode.Soft);
            // Two separate convolution nodes let the 2-D blur run as a 1×n pass then an n×1 pass
            // instead of one n×n kernel.
            hConvolve = new EffectTransform<ConvolveMatrixEffect2>(new(EffectContext), true);
            vConvolve = new EffectTransform<ConvolveMatrixEffect2>(new(EffectContext), true);

            hConvolve.Effect.Properties.KernelTileSize.SetValue(2048);
            vConvolve.Effect.Properties.KernelTileSize.SetValue(2048);

            TransformGraph.AddNode(hConvolve);
            TransformGraph.AddNode(vConvolve);

            // connect the two together

            TransformGraph.ConnectToEffectInput(0, hConvolve, 0);
            // Order matters: vConvolve receives hConvolve's output, so it is the node to expose as
            // the graph output.
            TransformGraph.ConnectNode(hConvolve, vConvolve, 0);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float sd = Math.Clamp(Properties.StandardDeviation.GetValue(), 0.0f, StandardDeviationMax);
            float support = Math.Clamp(Properties.Support.GetValue(), 1.0f, 6.0f);
            BorderMode borderMode = Properties.BorderMode.GetValue();

            if (sd == 0.0f)
            {
                // With no blur, both passes are bypassed rather than convolving with a single-tap
                // kernel.
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                var (horzKernelMatrix, vertKernelMatrix) = CreateGaussianBlurKernels(sd, support);

                hConvolve!.Effect.Properties.SetKernelMatrixAndSize(DoubleToFloat(horzKernelMatrix));
                vConvolve!.Effect.Properties.SetKernelMatrixAndSize(DoubleToFloat(vertKernelMatrix));

                if (borderMode == BorderMode.Soft)
                {
                    hConvolve.Effect.Properties.EdgeMode.SetValue(ConvolveMatrixEdgeMode2.Transparent);
                    vConvolve.Effect.Properties.EdgeMode.SetValue(ConvolveMatrixEdgeMode2.Transparent);
                }
                else
                {
                    hConvolve.Effect.Properties.EdgeMode.SetValue(ConvolveMatrixEdgeMode2.Mirror);
                    vConvolve.Effect.Properties.EdgeMode.SetValue(ConvolveMatrixEdgeMode2.Mirror);
                }

                // Restores the convolution output after a previous render may have switched the
                // graph to passthrough.
                TransformGraph.SetOutputNode(vConvolve);
            }

            base.OnPrepareForRender(changeType);
        }

        private static (double[,] horizontalKernelMatrix, double[,] verticalKernelMatrix) CreateGaussianBlurKernels(
            double sigma,
            double support)
        {
            // Example: sigma 3, support 3 gives radius 9.
            int kernelRadius = (int)Math.Ceiling(sigma * support);

            var kernelSamples = new List<KernelSample>();
            
            const double oneEight = 1.0 / 8.0;

            // Samples the Gaussian every 1/8 pixel; one eighth is exact in binary, so with radius
            // 9 the loop yields 18 × 8 + 1 = 145 samples from -9 to 9.
            for (double x = -kernelRadius; x <= kernelRadius; x += oneEight)
            {
                double y = MathUtil.Gauss(x, sigma);
                kernelSamples.Add(new KernelSample(x, 0.0, y));
            }

            // The dense samples are reduced to per-pixel point weights using a 0.5, 0.5 offset;
            // only the weights are kept, as one shared 1-D kernel.
            double[] weights = kernelSamples
                .ConvertToPointSampleKernel(new Vector2Double(0.5, 0.5))
                .Select(ps => ps.Weight)
                .ToArray();

            // Normalizing after the reduction makes the taps sum to 1, so a flat region keeps its
            // brightness after both passes.
            Normalize(weights);
            var hMatrix = ToHorizontalMatrix(weights);
            var vMatrix = ToVerticalMatrix(weights);

            return (hMatrix, vMatrix);
        }

        private static void Normalize(double[] array)
        {
            double sum = 0.0;

            for (int i = 0; i < array.Length; ++i)
            {
                sum += array[i];
            }

            for (int i = 0; i < array.Length; ++i)
            {
                array[i] /= sum;
            }
        }

        /// <summary>
        /// Produces one row of n taps for the horizontal pass.
        /// </summary>
        private static double[,] ToHorizontalMatrix(double[] array)
        {
            double[,] ret = new double[1, array.Length];

            for (int i = 0; i < array.Length; ++i)
            {
                ret[0, i] = array[i];
            }

            return ret;
        }

        /// <summary>
        /// Produces n rows of one tap for the vertical pass, the same weights transposed.
        /// </summary>
        private static double[,] ToVerticalMatrix(double[] array)
        {
            double[,] ret = new double[array.Length, 1];

            for (int i = 0; i < array.Length; ++i)
            {
                ret[i, 0] = array[i];
            }

            return ret;
        }

        /// <summary>
        /// Weights are computed in double and narrowed to float only here, element by element,
        /// because the convolution property takes float matrices.
        /// </summary>
        private static float[,] DoubleToFloat(double[,] matrix)
        {
            var result = new float[matrix.GetLength(0), matrix.GetLength(1)];

            for (int iy = 0; iy < matrix.GetLength(0); ++iy)
            {
                for (int ix = 0; ix < matrix.GetLength(1); ++ix)
                {
                    result[iy, ix] = (float)matrix[iy, ix];
                }
            }

            return result;
        }
    }
}
