/*
 * A GPU effect that reduces each color channel to a set number of evenly spaced levels, using a
 * square matrix of thresholds chosen by pixel position to pick the rounding direction. Impl builds
 * a three-node graph: an alpha conversion, the OrderedDitherShader pixel shader, and a second
 * alpha conversion. OnInitialize creates and connects these nodes, so it must run before
 * OnPrepareForRender, which dereferences them. Each render pass rebinds the threshold texture and
 * pushes new shader constants. The texture is rebuilt only when the matrix or seed changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnOrderedDitherEffect
    : CustomEffect<PdnOrderedDitherEffect.Props>
{
    /// <summary>
    /// Each spec holds a default value, then a minimum and maximum where the property has one.
    /// </summary>
    private static readonly EffectPropertyValueSpec matrixSpec = new(PdnOrderedDitherMatrix.Bayer8x8, null, null);
    /// <summary>
    /// Levels defaults to 4 and is limited to the range 2 through 64.
    /// </summary>
    private static readonly EffectPropertyValueSpec levelsSpec = new(4, 2, 64);
    private static readonly EffectPropertyValueSpec strengthSpec = new(1f, 0f, 1f);
    private static readonly EffectPropertyValueSpec seedSpec = new(0u, null, null);
    private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnOrderedDitherAlphaMode.Premultiplied, null, null);

    public PdnOrderedDitherEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// The numbers passed to the property accessors (0 to 4) are the effect's property indices, so
    /// they must stay distinct and in this order.
    /// </summary>
    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => PdnResources.GetString("OrderedDitherEffect.Name");

        protected internal override string GetCategory() => EffectCategories.Color;

        protected internal override string GetAuthor() => "Paint.NET";

        protected internal override string GetDescription() => "Reduces each color channel to a small number of evenly spaced levels, using a matrix of thresholds keyed off each pixel's position to decide which way it rounds.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<PdnOrderedDitherMatrix> Matrix => CreateEnumPropertyAccessor<PdnOrderedDitherMatrix>(0, matrixSpec);

        public EffectPropertyAccessor<int> Levels => CreateInt32PropertyAccessor(1, levelsSpec);

        public EffectPropertyAccessor<float> Strength => CreateFloatPropertyAccessor(2, strengthSpec);

        public EffectPropertyAccessor<uint> Seed => CreateUInt32PropertyAccessor(3, seedSpec);

        public EffectPropertyAccessor<PdnOrderedDitherAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnOrderedDitherAlphaMode>(4, alphaModeSpec);
    }

    private sealed class Impl : CustomEffectImpl<Props>
    {
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private PixelShaderTransform<OrderedDitherShader>? dither;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;
        private PixelShaderResourceTexture2D? thresholdTexture;
        /// <summary>
        /// Holds the matrix and seed the current texture was built from, and stays null until the
        /// first build, so the thresholds are regenerated only when either value changes.
        /// </summary>
        private (PdnOrderedDitherMatrix matrix, uint seed)? thresholdsKey;

        public Impl()
        {
        }

        /// <summary>
        /// Frees the three graph transforms and the threshold texture before the base class cleans
        /// up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.convertInputAlpha, disposing);
            DisposableUtil.Free(ref this.dither, disposing);
            DisposableUtil.Free(ref this.convertOutputAlpha, disposing);
            DisposableUtil.Free(ref this.thresholdTexture, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // These defaults repeat the values in the specs above, so a change to one should be
            // made to both.
            this.Properties.Matrix.SetValue(PdnOrderedDitherMatrix.Bayer8x8);
            this.Properties.Levels.SetValue(4);
            this.Properties.Strength.SetValue(1.0f);
            this.Properties.Seed.SetValue(0u);
            this.Properties.AlphaMode.SetValue(PdnOrderedDitherAlphaMode.Premultiplied);

            this.convertInputAlpha = new EffectTransform<ConvertAlphaEffect>(
                new ConvertAlphaEffect(this.EffectContext),
                enableDefaultBufferPrecisionFixup: true);
            this.dither = new PixelShaderTransform<OrderedDitherShader>(this.EffectContext);
            this.convertOutputAlpha = new EffectTransform<ConvertAlphaEffect>(
                new ConvertAlphaEffect(this.EffectContext),
                enableDefaultBufferPrecisionFixup: true);

            this.TransformGraph.AddNode(this.convertInputAlpha);
            this.TransformGraph.AddNode(this.dither);
            this.TransformGraph.AddNode(this.convertOutputAlpha);

            // Wires effect input 0 through the input alpha conversion, then the dither shader,
            // then the output alpha conversion.
            this.TransformGraph.ConnectToEffectInput(inputIndex: 0, this.convertInputAlpha);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.dither);
            this.TransformGraph.ConnectNode(this.dither, this.convertOutputAlpha);

            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            PdnOrderedDitherMatrix matrix = this.Properties.Matrix.GetValue();
            // Values are clamped here as well as in the specs, so lastLevel below is at least 1
            // and the division that builds the shader constants never divides by zero.
            int levels = int.Clamp(this.Properties.Levels.GetValue(), 2, 64);
            float strength = float.Clamp(this.Properties.Strength.GetValue(), 0, 1);
            uint seed = this.Properties.Seed.GetValue();
            PdnOrderedDitherAlphaMode alphaMode = this.Properties.AlphaMode.GetValue();

            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == PdnOrderedDitherAlphaMode.Straight ? ConvertAlphaMode.None : ConvertAlphaMode.Unpremultiply);

            var key = (matrix, seed);

            // On the first call thresholdsKey is null, so it differs from any key and the texture
            // is built.
            if (this.thresholdsKey != key)
            {
                using RentedArray<float> thresholds = matrix.CreateThresholds(seed);

                // For example, a matrix with 64 entries gives an edge of 8.
                int edge = MatrixEdgeOf(thresholds.Length);

                // A null texture gives a null ExtentX, which never equals edge. A new matrix with
                // the same edge reuses the existing texture and only uploads new data.
                if (this.thresholdTexture?.ExtentX != edge)
                {
                    DisposableUtil.Free(ref this.thresholdTexture);
                    this.thresholdTexture = new PixelShaderResourceTexture2D(
                        width: edge,
                        height: edge,
                        BufferPrecision.Float32,
                        ChannelDepth.One);
                }

                // The row pitch is in bytes: an 8-wide float row is 8 × 4 = 32.
                this.thresholdTexture.Update<float>(thresholds.Span, (uint)(edge * sizeof(float)));
                this.thresholdsKey = key;
            }

            // The texture is rebound on every pass, even when it has not been rebuilt.
            this.dither!.SetResourceTexture(1, this.thresholdTexture!);

            // The edge is a power of two, so edge − 1 has all low bits set: an edge of 8 gives 7
            // (binary 111).
            int mask = this.thresholdTexture!.ExtentX - 1;
            // For example, 4 levels give lastLevel 3 and a reciprocal of 1/3.
            int lastLevel = levels - 1;

            this.dither!.SetConstants(new OrderedDitherShader(mask, strength, lastLevel, 1.0f / lastLevel));
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == PdnOrderedDitherAlphaMode.Straight ? ConvertAlphaMode.None : ConvertAlphaMode.Premultiply);

            base.OnPrepareForRender(changeType);
        }

        /// <summary>
        /// Gets the edge length of a square threshold matrix with <paramref name="count"/> entries,
        /// which must be a non-zero power of 4.
        /// </summary>
        private static int MatrixEdgeOf(int count)
        {
            // Worked through: a count of 64 gives log2 6, which is even, so the edge is 1 << 3 =
            // 8. A count of 32 gives log2 5, which is odd, so it throws. A count of 0 fails IsPow2
            // and also throws.
            int log2 = BitOperations.Log2((uint)count);

            if (!BitOperations.IsPow2(count) || (log2 & 1) != 0)
            {
                throw new InternalErrorException($"A threshold matrix must be square with a power of two edge, so its count must be a power of four: {count}");
            }

            return 1 << (log2 >> 1);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct OrderedDitherShader
        : IPixelShader<OrderedDitherShader>
    {
        /// <summary>
        /// The AutoConstructor fills these four fields in declaration order, which matches the
        /// argument order of the constructor call in OnPrepareForRender.
        /// </summary>
        private readonly int matrixMask;
        private readonly float strength;
        private readonly float levelsMinus1;
        private readonly float invLevelsMinus1;

        /// <summary>
        /// The thresholds are not passed to the constructor; they are bound as resource texture 1
        /// through SetResourceTexture.
        /// </summary>
        [D2DResourceTextureIndex(1)]
        [AutoConstructorIgnore]
        private readonly D2D1ResourceTexture2D<float> thresholds;

        static IPixelShaderTransformImpl IPixelShader<OrderedDitherShader>.CreateTransform(in OrderedDitherShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Exposes the effect factory as a native stdcall entry point, which hands creation to the
        /// ComputeSharp D2D1 helper for this shader type.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<OrderedDitherShader>(effectImpl);
        }
    }
}
