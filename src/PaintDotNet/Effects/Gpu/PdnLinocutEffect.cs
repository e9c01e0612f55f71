/*
 * Turns an image into a linocut-style print: each pixel becomes ink or paper depending on whether
 * it falls inside a carved line, and each line's width follows how dark the input is there. Impl
 * rebuilds a Direct2D transform graph on every prepare. The graph runs input alpha conversion, an
 * optional move to a linear colour context, edge clamping, the LinocutShader pixel shader, an
 * optional move back, and output alpha conversion. Props exposes the settings by property index,
 * and Impl packs them into the shader's constant fields. LinocutShaderTransform tells Direct2D
 * that each output pixel reads input pixels up to one pixel away, which the contour mode's 3x3
 * gradient needs.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using Float2 = ComputeSharp.Float2;
using Float3 = ComputeSharp.Float3;
using Float4 = ComputeSharp.Float4;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnLinocutEffect : CustomEffect<PdnLinocutEffect.Props>
{
    public PdnLinocutEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    private static readonly EffectPropertyValueSpec lineModeSpec = new(
        PdnLinocutLineMode.Parallel);

    /// <summary>
    /// Degrees. OnPrepareForRender does not clamp this value, and any angle works because only its
    /// sine and cosine are used.
    /// </summary>
    private static readonly EffectPropertyValueSpec lineAngleSpec = new(
        45.0f,
        0.0f,
        360.0f);

    /// <summary>
    /// Distance in pixels between line centres. OnPrepareForRender clamps it to the same 2 to 64
    /// range before taking its reciprocal.
    /// </summary>
    private static readonly EffectPropertyValueSpec lineSpacingSpec = new(
        8.0f,
        2.0f,
        64.0f);

    /// <summary>
    /// Multiplies the tone's distance from mid-grey in InkCoverage.
    /// </summary>
    private static readonly EffectPropertyValueSpec contrastSpec = new(
        1.0f,
        0.25f,
        4.0f);

    /// <summary>
    /// Exponent applied to the contrast-adjusted tone in InkCoverage. Values above 1 lower the
    /// coverage of light and mid tones, which thins their lines.
    /// </summary>
    private static readonly EffectPropertyValueSpec gammaSpec = new(
        1.0f,
        0.25f,
        4.0f);

    /// <summary>
    /// Multiplied by maxPhaseJitter and the line spacing to give the jitter distance in pixels, so
    /// a roughness of 0 disables the wobble entirely.
    /// </summary>
    private static readonly EffectPropertyValueSpec roughnessSpec = new(
        0.2f,
        0.0f,
        1.0f);

    /// <summary>
    /// Given in the input's colour space. OnPrepareForRender converts it to linear when an input
    /// colour context is set.
    /// </summary>
    private static readonly ColorRgb96Float defaultInkColor = new(0.0f, 0.0f, 0.0f);

    private static readonly ColorRgb96Float defaultPaperColor = new(1.0f, 1.0f, 1.0f);

    private static readonly EffectPropertyValueSpec inkColorSpec = new(defaultInkColor);

    private static readonly EffectPropertyValueSpec paperColorSpec = new(defaultPaperColor);

    /// <summary>
    /// Combined with a per-axis salt in NoiseAt, so it changes only the wobble pattern.
    /// </summary>
    private static readonly EffectPropertyValueSpec seedSpec = new(0u);

    /// <summary>
    /// Decides whether the graph un-premultiplies the input before shading and re-premultiplies the
    /// result afterwards.
    /// </summary>
    private static readonly EffectPropertyValueSpec alphaModeSpec = new(
        PdnLinocutAlphaMode.Premultiplied);

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DRequiresScenePosition]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LinocutShader : IPixelShader<LinocutShader>
    {
        /// <summary>
        /// Compared against (int)lineMode from Impl. Any other value draws a single train along the
        /// fixed lineNormal.
        /// </summary>
        private const int lineModeContour = 1;
        private const int lineModeCrossHatch = 2;

        /// <summary>
        /// Each Sobel side weighs its three samples 1, 2, 1, so a lightness step of 1 across the
        /// kernel gives a raw gradient of 4. Dividing by this brings it back to 1, so the contour
        /// thresholds read in lightness units.
        /// </summary>
        private const float sobelStepResponse = 4.0f;

        // Below this gradient no reliable edge orientation can be inferred.
        private const float contourFlatGradient = 0.02f;

        // Above this gradient the local orientation is fully trusted; below it blends with the
        // fixed lines.
        private const float contourStrongGradient = 0.1f;

        // Below this tone nothing is inked into the second train, so tone is allocated between
        // the two trains rather than doubled.
        private const float crossHatchStart = 0.5f;

        // Area coverage an ink train never exceeds, so that it does not plug between its
        // repetitions and merge with the crossing train into a solid block.
        private const float crossHatchMaxCoverage = 0.85f;

        /// <summary>
        /// Impl fills these fields through the generated constructor by position, so they must stay
        /// in the same order as its arguments. lineNormal is the unit vector across the lines, and
        /// the phase advances along it.
        /// </summary>
        private readonly Float2 lineNormal;
        /// <summary>
        /// Lines per pixel. Multiplying a projected distance by it gives the phase in line periods.
        /// </summary>
        private readonly float invLineSpacing;
        /// <summary>
        /// Half a pixel expressed in phase units, so each band edge ramps over about one pixel.
        /// </summary>
        private readonly float antialiasHalfWidth;
        private readonly float contrast;
        private readonly float gamma;
        /// <summary>
        /// Peak offset in pixels applied to the point where the phase is measured. It is scaled by
        /// LatticeNoise's zero-centred output.
        /// </summary>
        private readonly float jitterPixels;
        /// <summary>
        /// Reciprocal of the noise cell size in pixels. Impl sets each cell to two line spacings.
        /// </summary>
        private readonly float invNoiseCellSize;
        /// <summary>
        /// Linear-light weights that Lightness dots with the colour.
        /// </summary>
        private readonly Float3 luminanceWeights;
        private readonly Float3 inkColor;
        private readonly Float3 paperColor;
        private readonly uint seed;
        private readonly int lineMode;

        static IPixelShaderTransformImpl IPixelShader<LinocutShader>.CreateTransform(in LinocutShader shader)
        {
            return new LinocutShaderTransform();
        }

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            // Flooring the scene position gives integer pixel coordinates, so the line phase and
            // the noise lattice are measured from pixel corners.
            Float2 pixel = Hlsl.Floor(D2D.GetScenePosition().XY);

            // Only the point used for the line phase moves. The colour still comes from the
            // undisplaced pixel, so the lines wobble while the tone stays put.
            Float2 carvedFrom = pixel;
            if (jitterPixels > 0.0f)
            {
                // Salts 0 and 1 give two independent noise fields, one for each axis.
                Float2 wander = new(
                    LatticeNoise(pixel, 0),
                    LatticeNoise(pixel, 1));

                carvedFrom += wander * jitterPixels;
            }

            Float2 normal = lineNormal;
            if (lineMode == lineModeContour)
            {
                // Contour mode swaps in a normal that follows local edges wherever the image has
                // enough gradient.
                normal = ContourNormal();
            }

            // The fraction of each line period that should be inked.
            float coverage = InkCoverage(Lightness(color.RGB));
            float ink;

            if (lineMode == lineModeCrossHatch)
            {
                // A second train crosses the first once tone exceeds the point at which the first
                // train can carry it, so the two share the tone instead of piling on top of one
                // another.
                float crossCoverage = crossHatchMaxCoverage *
                    Hlsl.Saturate((coverage - crossHatchStart) / (1.0f - crossHatchStart));

                // If the two trains overlap independently, inking (c − x)/(1 − x) with the first
                // train makes their union 1 − (1 − p)(1 − x) equal c. For c = 0.75: x = 0.85 × 0.5
                // = 0.425, p = 0.325 / 0.575 ≈ 0.565, and 1 − 0.435 × 0.575 ≈ 0.75. Because x is
                // at most 0.85, the divisor never drops below 0.15.
                float primaryCoverage = Hlsl.Saturate((coverage - crossCoverage) / (1.0f - crossCoverage));

                // Rotating the normal by 90 degrees makes the second train perpendicular to the
                // first.
                Float2 crossNormal = new(-normal.Y, normal.X);

                // The half-width is half the coverage because, in phase units, a band's full width
                // equals its coverage.
                float primaryInk = LineTrainInk(
                    LinePhase(carvedFrom, normal),
                    0.5f * primaryCoverage);

                float crossInk = LineTrainInk(
                    LinePhase(carvedFrom, crossNormal),
                    0.5f * crossCoverage);

                // Max takes the union where the trains cross instead of adding their ink.
                ink = Hlsl.Max(primaryInk, crossInk);
            }
            else
            {
                ink = LineTrainInk(LinePhase(carvedFrom, normal), 0.5f * coverage);
            }

            // Alpha passes through unchanged. Only the colour is replaced.
            Float3 rgb = Hlsl.Lerp(paperColor, inkColor, ink);

            return new Float4(rgb, color.A);
        }

        private float InkCoverage(float lightness)
        {
            // Tone is darkness (1 − lightness), stretched about 0.5 by contrast and clamped. For
            // example, lightness 0.3 with contrast 2 gives 0.5 + 0.2 × 2 = 0.9.
            float tone = Hlsl.Saturate(0.5f + ((1.0f - lightness) - 0.5f) * contrast);

            // A zero tone returns 0 directly instead of evaluating pow with a zero base.
            return tone > 0.0f ? Hlsl.Pow(tone, gamma) : 0.0f;
        }

        private float LinePhase(Float2 carvedFrom, Float2 normal)
        {
            // Projects the position onto the normal in units of line spacing and keeps the
            // fractional part. The phase therefore repeats within [0, 1) every spacing, and bands
            // are centred at phase 0.5.
            return Hlsl.Frac(Hlsl.Dot(carvedFrom, normal) * invLineSpacing);
        }

        private float LineTrainInk(float phase, float halfWidth)
        {
            float ink = 0.0f;

            // The neighbouring periods' bands are also evaluated because at full width a band's
            // edges sit at phase 0 and 1, where the ramps of adjacent bands must add up. With
            // halfWidth 0.5 at phase 0, period 0 gives 0.5 and period −1 gives 1 − 0.5, totalling
            // 1 instead of leaving a seam at 0.5.
            for (int period = -1; period <= 1; ++period)
            {
                float center = 0.5f + period;
                float lowerEdge = center - halfWidth;
                float upperEdge = center + halfWidth;

                // Each band adds a rising ramp at its lower edge and subtracts one at its upper
                // edge. With halfWidth 0 the two cancel exactly and leave no ink.
                ink += Hlsl.SmoothStep(
                    lowerEdge - antialiasHalfWidth,
                    lowerEdge + antialiasHalfWidth,
                    phase);

                ink -= Hlsl.SmoothStep(
                    upperEdge - antialiasHalfWidth,
                    upperEdge + antialiasHalfWidth,
                    phase);
            }

            // Keeps the summed ramps within [0, 1] for the colour lerp.
            return Hlsl.Saturate(ink);
        }

        private float Lightness(Float3 linearColor)
        {
            // Luminance is clamped to [0, 1] before the helper, so linear values outside that
            // range cannot reach it.
            float luminance = Hlsl.Saturate(Hlsl.Dot(linearColor, luminanceWeights));

            return HlslHelpers.GetNormalizedCieLStar(luminance);
        }

        /// <summary>
        /// Returns a line normal that follows the local lightness gradient. The gradient points
        /// across edges, so the lines then run along contours. The samples rely on the border node
        /// clamping the image edges and on the transform requesting one pixel of margin.
        /// </summary>
        private Float2 ContourNormal()
        {
            // The 3x3 neighbourhood of lightness.
            float lumaTopLeft = Lightness(D2D.SampleInputAtOffset(0, new Float2(-1, -1)).RGB);
            float lumaTop = Lightness(D2D.SampleInputAtOffset(0, new Float2(0, -1)).RGB);
            float lumaTopRight = Lightness(D2D.SampleInputAtOffset(0, new Float2(1, -1)).RGB);
            float lumaLeft = Lightness(D2D.SampleInputAtOffset(0, new Float2(-1, 0)).RGB);
            float lumaRight = Lightness(D2D.SampleInputAtOffset(0, new Float2(1, 0)).RGB);
            float lumaBottomLeft = Lightness(D2D.SampleInputAtOffset(0, new Float2(-1, 1)).RGB);
            float lumaBottom = Lightness(D2D.SampleInputAtOffset(0, new Float2(0, 1)).RGB);
            float lumaBottomRight = Lightness(D2D.SampleInputAtOffset(0, new Float2(1, 1)).RGB);

            // Sobel kernels with Y growing downward, matching scene coordinates.
            float gradientX =
                (lumaTopRight + 2.0f * lumaRight + lumaBottomRight) -
                (lumaTopLeft + 2.0f * lumaLeft + lumaBottomLeft);

            float gradientY =
                (lumaBottomLeft + 2.0f * lumaBottom + lumaBottomRight) -
                (lumaTopLeft + 2.0f * lumaTop + lumaTopRight);

            Float2 gradient = new Float2(gradientX, gradientY) * (1.0f / sobelStepResponse);
            float magnitude = Hlsl.Length(gradient);

            // A perfectly flat neighbourhood has no direction, so the fixed normal is used and the
            // division below is never reached.
            if (magnitude <= 0.0f)
            {
                return lineNormal;
            }

            // Both orientations are converted to double-angle form so that a gradient and its
            // negation, which describe the same lines, blend identically.
            Float2 fixedDoubleAngle = ToDoubleAngle(lineNormal);
            Float2 gradientDoubleAngle = ToDoubleAngle(gradient / magnitude);

            // Coherence rises from 0 at a gradient of 0.02 to 1 at 0.1. A magnitude of 0.06 sits
            // midway and gives 0.5.
            float coherence = Hlsl.SmoothStep(
                contourFlatGradient,
                contourStrongGradient,
                magnitude);

            // Blending linearly in double-angle space can shorten the vector, down to zero when
            // the two orientations are perpendicular. FromDoubleAngle renormalizes it and handles
            // the zero case.
            Float2 blendedDoubleAngle = Hlsl.Lerp(fixedDoubleAngle, gradientDoubleAngle, coherence);

            return FromDoubleAngle(blendedDoubleAngle);
        }

        /// <summary>
        /// For a unit vector at angle θ this gives (cos 2θ, sin 2θ), so d and −d map to the same
        /// value.
        /// </summary>
        private static Float2 ToDoubleAngle(Float2 direction)
        {
            // A line direction and its opposite are the same line, so wherever the normal is
            // interpolated its angle is doubled, interpolated, and taken back.
            return new(
                direction.X * direction.X - direction.Y * direction.Y,
                2.0f * direction.X * direction.Y);
        }

        private static Float2 FromDoubleAngle(Float2 doubleAngle)
        {
            // Half the angle back together: this is the unit vector along the angle that is
            // halfway between the doubled direction and +X.
            Float2 halved = new(Hlsl.Length(doubleAngle) + doubleAngle.X, doubleAngle.Y);
            // For v = (0, 1), a doubled angle of 90 degrees, halved is (1, 1), and the result
            // (0.707, 0.707) lies at 45 degrees.
            float halvedLength = Hlsl.Length(halved);

            // halved vanishes when v points along −X (a doubled angle of 180 degrees) or is zero.
            // (0, 1) is the 90-degree orientation that the first case stands for.
            if (halvedLength <= 1e-6f)
            {
                return new Float2(0.0f, 1.0f);
            }

            return halved / halvedLength;
        }

        /// <summary>
        /// Neighbouring cells share the four corner values, so the noise is continuous across cell
        /// borders and stays within the range of those corner values.
        /// </summary>
        private float LatticeNoise(Float2 pixel, uint salt)
        {
            // Value noise, smoothly interpolated across lattice cells.
            Float2 lattice = pixel * invNoiseCellSize;
            Float2 cell = Hlsl.Floor(lattice);
            Float2 t = lattice - cell;

            // The weights 3t² − 2t³ have zero slope at cell borders, which hides the lattice.
            Float2 smoothT = t * t * (3.0f - 2.0f * t);

            float noise00 = NoiseAt(cell, salt);
            float noise10 = NoiseAt(cell + new Float2(1, 0), salt);
            float noise01 = NoiseAt(cell + new Float2(0, 1), salt);
            float noise11 = NoiseAt(cell + new Float2(1, 1), salt);

            float noiseTop = Hlsl.Lerp(noise00, noise10, smoothT.X);
            float noiseBottom = Hlsl.Lerp(noise01, noise11, smoothT.X);

            return Hlsl.Lerp(noiseTop, noiseBottom, smoothT.Y);
        }

        private float NoiseAt(Float2 cell, uint salt)
        {
            // The salt is multiplied and XORed into the seed so each salt gets its own stream, and
            // salt 0 leaves the seed as it is. Seeding with the cell fixes each lattice point's
            // value for a given seed.
            uint state = HlslRandom.PcgInitializedSeed(seed ^ (salt * 0x9E3779B9u), cell);

            // Doubling and subtracting 1 centres the value on zero, so the jitter moves lines in
            // both directions.
            return HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
        }
    }

    /// <summary>
    /// The output covers the same area as the input, and each output area needs the input widened
    /// by maxSampleOffset on every side.
    /// </summary>
    private sealed class LinocutShaderTransform : RefTrackedObject, IPixelShaderTransformImpl
    {
        /// <summary>
        /// Matches the ±1 pixel offsets sampled in ContourNormal.
        /// </summary>
        private const int maxSampleOffset = 1;

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

            outputRect = inputRects[0];
            // The output is never reported as opaque.
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

            // Requests one extra pixel on each side so that the 3x3 samples at the output's edges
            // exist.
            inputRects[0] = Inflate(outputRect);
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            if (inputIndex != 0)
            {
                throw new IndexOutOfRangeException();
            }

            // A changed input pixel affects every output pixel up to one pixel away whose gradient
            // reads it.
            invalidOutputRect = Inflate(invalidInputRect);
        }

        private static RectInt32 Inflate(RectInt32 rect)
        {
            // Inflating in 64-bit and intersecting with the logically infinite rect keeps a rect
            // already at the int32 limits from overflowing when widened.
            return (RectInt32)RectInt64.Intersect(
                RectInt64.Inflate(rect, maxSampleOffset, maxSampleOffset),
                RectInt32.LogicallyInfinite);
        }
    }

    /// <summary>
    /// The number passed to each accessor factory is the property's index and must not repeat.
    /// </summary>
    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => PdnResources.GetString("LinocutEffect.Name");

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetAuthor() => "Paint.NET";

        protected internal override string GetDescription() =>
            "Replaces the continuous tone of the image with a train of carved lines whose width " +
            "carries the tone, in the manner of a linocut or a wood engraving.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<PdnLinocutLineMode> LineMode =>
            CreateEnumPropertyAccessor<PdnLinocutLineMode>(0, lineModeSpec);

        public EffectPropertyAccessor<float> LineAngle =>
            CreateFloatPropertyAccessor(1, lineAngleSpec);

        public EffectPropertyAccessor<float> LineSpacing =>
            CreateFloatPropertyAccessor(2, lineSpacingSpec);

        public EffectPropertyAccessor<float> Contrast =>
            CreateFloatPropertyAccessor(3, contrastSpec);

        public EffectPropertyAccessor<float> Gamma =>
            CreateFloatPropertyAccessor(4, gammaSpec);

        public EffectPropertyAccessor<float> Roughness =>
            CreateFloatPropertyAccessor(5, roughnessSpec);

        public EffectPropertyAccessor<ColorRgb96Float> InkColor =>
            CreateColorRgb96FloatAsVector3FloatPropertyAccessor(6, inkColorSpec);

        public EffectPropertyAccessor<ColorRgb96Float> PaperColor =>
            CreateColorRgb96FloatAsVector3FloatPropertyAccessor(7, paperColorSpec);

        public EffectPropertyAccessor<uint> Seed =>
            CreateUInt32PropertyAccessor(8, seedSpec);

        /// <summary>
        /// Null disables colour management. OnPrepareForRender disposes whatever GetValue returns.
        /// </summary>
        public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext =>
            CreateColorContextPropertyAccessor(9);

        public EffectPropertyAccessor<PdnLinocutAlphaMode> AlphaMode =>
            CreateEnumPropertyAccessor<PdnLinocutAlphaMode>(10, alphaModeSpec);
    }

    /// <summary>
    /// Owns the graph nodes and caches the derived colour data between renders.
    /// </summary>
    private sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Peak jitter as a fraction of the line spacing when roughness is 1.
        /// </summary>
        private const float maxPhaseJitter = 0.35f;
        /// <summary>
        /// Noise cell size measured in line spacings.
        /// </summary>
        private const float noiseCellPeriods = 2.0f;

        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<ColorManagementEffect>? toLinear;
        private EffectTransform<BorderEffect2>? border;
        private PixelShaderTransform<LinocutShader>? linocut;
        private EffectTransform<ColorManagementEffect>? toInputSpace;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

        /// <summary>
        /// Owned references, released in Dispose. inputColorContextLinear is the linear counterpart
        /// that the shader works in.
        /// </summary>
        private IDeviceColorContext? inputColorContext;
        private IDeviceColorContext? inputColorContextLinear;

        // Derived from the colour-managed path. Recomputed only when the colour context or the
        // colours actually change.
        private LinearRgbColorimetry? colorimetry;
        /// <summary>
        /// Null forces the colour check in OnPrepareForRender to recompute the linear colours,
        /// because a null source never equals a colour.
        /// </summary>
        private ColorRgb96Float? inkColorSource;
        private ColorRgb96Float inkColorLinear;
        private ColorRgb96Float? paperColorSource;
        private ColorRgb96Float paperColorLinear;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref convertInputAlpha, disposing);
            DisposableUtil.Free(ref toLinear, disposing);
            DisposableUtil.Free(ref border, disposing);
            DisposableUtil.Free(ref linocut, disposing);
            DisposableUtil.Free(ref toInputSpace, disposing);
            DisposableUtil.Free(ref convertOutputAlpha, disposing);
            DisposableUtil.Free(ref inputColorContext, disposing);
            DisposableUtil.Free(ref inputColorContextLinear, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Writes every property's default before the graph exists, so OnPrepareForRender never
            // reads an unset value.
            Properties.LineMode.SetValue((PdnLinocutLineMode)lineModeSpec.DefaultValue);
            Properties.LineAngle.SetValue((float)lineAngleSpec.DefaultValue);
            Properties.LineSpacing.SetValue((float)lineSpacingSpec.DefaultValue);
            Properties.Contrast.SetValue((float)contrastSpec.DefaultValue);
            Properties.Gamma.SetValue((float)gammaSpec.DefaultValue);
            Properties.Roughness.SetValue((float)roughnessSpec.DefaultValue);
            Properties.InkColor.SetValue(defaultInkColor);
            Properties.PaperColor.SetValue(defaultPaperColor);
            Properties.Seed.SetValue((uint)seedSpec.DefaultValue);
            Properties.InputColorContext.SetValue(null);
            Properties.AlphaMode.SetValue((PdnLinocutAlphaMode)alphaModeSpec.DefaultValue);

            convertInputAlpha = new EffectTransform<ConvertAlphaEffect>(
                new ConvertAlphaEffect(EffectContext),
                enableDefaultBufferPrecisionFixup: true);

            border = new EffectTransform<BorderEffect2>(
                new BorderEffect2(EffectContext),
                enableDefaultBufferPrecisionFixup: true);

            linocut = new PixelShaderTransform<LinocutShader>(EffectContext);

            toLinear = new EffectTransform<ColorManagementEffect>(
                new ColorManagementEffect(EffectContext),
                enableDefaultBufferPrecisionFixup: true);

            toInputSpace = new EffectTransform<ColorManagementEffect>(
                new ColorManagementEffect(EffectContext),
                enableDefaultBufferPrecisionFixup: true);

            convertOutputAlpha = new EffectTransform<ConvertAlphaEffect>(
                new ConvertAlphaEffect(EffectContext),
                enableDefaultBufferPrecisionFixup: true);

            // Clamping repeats the edge pixels for the 3x3 samples that fall outside the image,
            // instead of reading transparent black, which would create false edges in contour
            // mode.
            border!.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);

            // Straight alpha, because the input alpha node has already un-premultiplied the pixels
            // where needed.
            toLinear!.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);
            toInputSpace!.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            PdnLinocutLineMode lineMode = Properties.LineMode.GetValue();
            float lineAngle = Properties.LineAngle.GetValue();
            // Re-clamped to the spec ranges because values can be set outside them.
            float lineSpacing = Math.Clamp(Properties.LineSpacing.GetValue(), 2.0f, 64.0f);
            float contrast = Math.Clamp(Properties.Contrast.GetValue(), 0.25f, 4.0f);
            float gamma = Math.Clamp(Properties.Gamma.GetValue(), 0.25f, 4.0f);
            float roughness = Math.Clamp(Properties.Roughness.GetValue(), 0.0f, 1.0f);

            uint seed = Properties.Seed.GetValue();
            ColorRgb96Float inkColor = Properties.InkColor.GetValue();
            ColorRgb96Float paperColor = Properties.PaperColor.GetValue();
            PdnLinocutAlphaMode alphaMode = Properties.AlphaMode.GetValue();

            convertInputAlpha!.Effect.Properties.Mode.SetValue(
                alphaMode == PdnLinocutAlphaMode.Straight
                    ? ConvertAlphaMode.None
                    : ConvertAlphaMode.PremultipliedToStraight);

            (double sine, double cosine) = double.SinCos(double.DegreesToRadians(-lineAngle));
            Float2 lineNormal = new((float)-sine, (float)cosine);

            float invLineSpacing = 1.0f / lineSpacing;

            // The finally block disposes this value, so anything kept beyond this call takes its
            // own reference.
            IDeviceColorContext? colorContext = Properties.InputColorContext.GetValue();

            try
            {
                // When the context may have changed, the cached references and everything derived
                // from them are replaced.
                bool colorContextIsSame = colorContext.IsDefinitelyEqualTo(inputColorContext);

                if (!colorContextIsSame)
                {
                    IDeviceColorContext? colorContextLinear = colorContext is null
                        ? null
                        : EffectContext.CreateLinearizedColorContextOrScRgb(colorContext);

                    inputColorContext = inputColorContext.ReplaceRef(colorContext?.CreateRef());
                    inputColorContextLinear = inputColorContextLinear.ReplaceRef(colorContextLinear);

                    // Clearing the sources makes the colour check below re-convert both colours
                    // against the new context.
                    this.colorimetry = null;
                    inkColorSource = null;
                    paperColorSource = null;
                }

                // Created only on the first prepare or after a context change.
                LinearRgbColorimetry colorimetry =
                    this.colorimetry ??= LinearRgbColorimetry.Create(inputColorContextLinear!);

                Vector3Double luminanceWeights = colorimetry.LuminanceWeights;

                // The linear colours are recomputed only when a colour or the context has changed.
                if (inkColorSource != inkColor || paperColorSource != paperColor)
                {
                    ColorRgb96Float inkColorLinear = inkColor;
                    ColorRgb96Float paperColorLinear = paperColor;

                    // Without a colour context the colours are used as entered, matching the graph
                    // that skips linearization.
                    if (inputColorContext is not null)
                    {
                        using IColorContext sourceColorContext = inputColorContext.ToColorContext();

                        // Converted with an alpha of 1, and only the RGB part is kept.
                        inkColorLinear = ManagedColor
                            .Create(new ColorRgba128Float(inkColor, 1.0f), sourceColorContext)
                            .Get(inputColorContextLinear!).Rgb;

                        paperColorLinear = ManagedColor
                            .Create(new ColorRgba128Float(paperColor, 1.0f), sourceColorContext)
                            .Get(inputColorContextLinear!).Rgb;
                    }

                    this.inkColorSource = inkColor;
                    this.inkColorLinear = inkColorLinear;
                    this.paperColorSource = paperColor;
                    this.paperColorLinear = paperColorLinear;
                }

                ColorRgb96Float inkColorRgb = inkColorLinear;
                ColorRgb96Float paperColorRgb = paperColorLinear;

                // Arguments follow the shader's field order. At the default spacing of 8, this
                // passes invLineSpacing 0.125, an antialias half-width of 0.0625 (half a pixel),
                // jitter of 0.2 × 0.35 × 8 = 0.56 pixels and a noise cell of 16 pixels.
                LinocutShader shader = new(
                    lineNormal,
                    invLineSpacing,
                    0.5f * invLineSpacing,
                    contrast,
                    gamma,
                    roughness * maxPhaseJitter * lineSpacing,
                    invLineSpacing / noiseCellPeriods,
                    Unsafe.BitCast<Vector3Float, Float3>((Vector3Float)luminanceWeights),
                    new Float3(inkColorRgb.R, inkColorRgb.G, inkColorRgb.B),
                    new Float3(paperColorRgb.R, paperColorRgb.G, paperColorRgb.B),
                    seed,
                    (int)lineMode);

                linocut!.SetConstants(ref shader);

                convertOutputAlpha!.Effect.Properties.Mode.SetValue(
                    alphaMode == PdnLinocutAlphaMode.Straight
                        ? ConvertAlphaMode.None
                        : ConvertAlphaMode.StraightToPremultiplied);

                // Set even when these nodes are left out of the graph below.
                toLinear!.Effect.Properties.SourceColorContext.SetValue(inputColorContext);
                toLinear!.Effect.Properties.DestinationColorContext.SetValue(inputColorContextLinear);
                toInputSpace!.Effect.Properties.SourceColorContext.SetValue(inputColorContextLinear);
                toInputSpace!.Effect.Properties.DestinationColorContext.SetValue(inputColorContext);

                // Rebuilt from scratch each time because the graph's shape depends on whether a
                // colour context is present.
                TransformGraph.Clear();

                TransformGraph.AddNode(convertInputAlpha!);
                TransformGraph.ConnectToEffectInput(0, convertInputAlpha!);

                TransformGraph.AddNode(border!);

                // Without a context the shader works directly on the input's values.
                if (inputColorContext is null)
                {
                    TransformGraph.ConnectNode(convertInputAlpha!, border!);
                }
                else
                {
                    TransformGraph.AddNode(toLinear!);

                    TransformGraph.ConnectNode(convertInputAlpha!, toLinear!);
                    TransformGraph.ConnectNode(toLinear!, border!);
                }

                TransformGraph.AddNode(linocut!);
                TransformGraph.ConnectNode(border!, linocut!);

                TransformGraph.AddNode(convertOutputAlpha!);

                if (inputColorContext is null)
                {
                    TransformGraph.ConnectNode(linocut!, convertOutputAlpha!);
                }
                else
                {
                    TransformGraph.AddNode(toInputSpace!);

                    TransformGraph.ConnectNode(linocut!, toInputSpace!);
                    TransformGraph.ConnectNode(toInputSpace!, convertOutputAlpha!);
                }

                TransformGraph.SetOutputNode(convertOutputAlpha!);

                base.OnPrepareForRender(changeType);
            }
            finally
            {
                // Releases the reference obtained from GetValue whether or not the rest of the
                // method succeeded.
                colorContext?.Dispose();
            }
        }
    }
}
