/*
 * Builds a Direct2D custom effect that reads an image of scene positions and writes a sample map
 * for a waves distortion, in which each pixel holds the position to sample from. Props exposes one
 * input and ten properties. Impl sets their defaults and, before every render, turns the current
 * values into SampleMapShader constants through CreateShader. It then routes input 0 either
 * straight through, when amplitude is zero, or through the single shader transform.
 * GetMaxSampleOffset gives callers an integer per-axis bound on how far a sample can move from its
 * own position.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet.Effects.Gpu;

internal sealed partial class PdnWavesSampleMap
    : CustomEffect<PdnWavesSampleMap.Props>
{
    public PdnWavesSampleMap(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Returns the same limit for X and Y: |amplitude| times an angle-dependent pattern scale,
    /// rounded up, plus one pixel. For example, amplitude 100 with a two-axis pattern at 45 degrees
    /// gives a scale of about 1.4142, so 141.42 rounds up to 142 and the result is 143. A
    /// single-axis pattern at any angle gives 101.
    /// </summary>
    internal static Vector2Int32 GetMaxSampleOffset(
        float amplitude,
        PdnWavesPattern pattern,
        float angle)
    {
        float patternScale;

        if (pattern.GetCapabilities().HasFlag(PdnWavesPatternCapabilities.TwoAxisDisplacement))
        {
            // Two-axis patterns can place their resulting displacement vector along either world axis depending on
            // the dominant sample direction. Their manhattan norm depends on the angle and reaches at most sqrt(2).
            var angleRadians = double.DegreesToRadians(angle);
            patternScale = (float)(Math.Abs(Math.Cos(angleRadians)) + Math.Abs(Math.Sin(angleRadians)));
        }
        else
        {
            // Single-axis patterns sample along the direction vector, so their maximum world displacement is the
            // dominant axis component, which is angle-dependent (e.g. |cos(angle)|), so we conservatively use 1.
            patternScale = 1.0f;
        }

        var maxOffsetComponent = Math.Abs(double.CreateChecked(amplitude)) * patternScale;

        // NaN fails every comparison, so it needs its own test. Clamping to int.MaxValue - 1 keeps
        // the later "1 +" from going past int.MaxValue.
        if (double.IsNaN(maxOffsetComponent) || maxOffsetComponent > int.MaxValue - 1)
        {
            maxOffsetComponent = int.MaxValue - 1;
        }

        var offsetLimit = 1 + int.CreateSaturating(Math.Ceiling(maxOffsetComponent));
        return new(offsetLimit, offsetLimit);
    }

    /// <summary>
    /// Reads each property accessor once and forwards the raw values to the overload that converts
    /// them to shader units.
    /// </summary>
    private static SampleMapShader CreateShader(Props properties)
    {
        return CreateShader(
            properties.Pattern.GetValue(),
            properties.Waveform.GetValue(),
            properties.Amplitude.GetValue(),
            properties.WaveLength.GetValue(),
            properties.Lobes.GetValue(),
            properties.Damping.GetValue(),
            properties.Angle.GetValue(),
            properties.Phase.GetValue(),
            properties.Center.GetValue(),
            properties.Bounds.GetValue());
    }

    /// <summary>
    /// Converts user units into the form the shader uses. The angle in degrees becomes a unit
    /// direction, the wavelength becomes its reciprocal, and the phase in degrees becomes a
    /// fraction of a cycle, so 90 becomes 0.25. Damping in percent becomes the log2 of the
    /// per-cycle base: 0 gives 0 (no falloff), 50 gives -1 (the falloff halves each cycle), and 100
    /// hits the 0.0001 clamp, giving about -13.29.
    /// </summary>
    private static SampleMapShader CreateShader(
        PdnWavesPattern pattern,
        PdnWavesWaveform waveform,
        float amplitude,
        float waveLength,
        float lobes,
        float damping,
        float angle,
        float phase,
        Point2Float center,
        RectFloat bounds)
    {
        var angleRadians = double.DegreesToRadians(angle);

        // Match the CPU renderer's sign and convention: Angle is a clockwise-negative screen angle, converted into
        // image-space coordinates where +Y points down. Keeping the same convention avoids visible differences in
        // angled linear waves and gives both renderers a single canonical direction vector to work from.
        Vector2Float direction = new(
            X: (float)Math.Cos(angleRadians),
            Y: (float)-Math.Sin(angleRadians));

        // A zero or negative wavelength is raised to float.Epsilon instead of dividing by zero,
        // which yields a very large reciprocal and so a very fast wave.
        var invWaveLength = 1.0f / Math.Max(waveLength, float.Epsilon);
        var angleFraction = phase / 360.0f;

        // Damping is stored as the log2 of the per-cycle damping base so the shader can compute the falloff with a
        // single exp2() per pixel. The base is clamped to [0.0001, 1] so that Log2() never sees zero.
        var dampingLog2 = MathF.Log2(Math.Clamp(1.0f - damping / 100.0f, 0.0001f, 1.0f));

        var directionGpu = Safe.As<Vector2Float, Float2>(ref direction);
        var angleFractionGpu = angleFraction;
        var centerGpu = Safe.As<Point2Float, Float2>(ref center);
        // Packed as left, top, right, bottom, so the shader reads the bounds' X, Y, Z and W as
        // those edges.
        var boundsGpu = new Float4(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

        return new(
            pattern: (int)pattern,
            waveform: (int)waveform,
            amplitude: amplitude,
            invWaveLength: invWaveLength,
            lobes: lobes,
            dampingLog2: dampingLog2,
            direction: directionGpu,
            phase: angleFractionGpu,
            center: centerGpu,
            bounds: boundsGpu);
    }

    /// <summary>
    /// Input 0 is the scene-position image. The indices 0 to 9 identify the properties, and Center
    /// and Bounds are stored as two- and four-component float vectors.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        public EffectInputAccessor ScenePosition => CreateInputAccessor(0);

        public EffectPropertyAccessor<PdnWavesPattern> Pattern => CreateEnumPropertyAccessor<PdnWavesPattern>(0);
        public EffectPropertyAccessor<PdnWavesWaveform> Waveform => CreateEnumPropertyAccessor<PdnWavesWaveform>(1);
        public EffectPropertyAccessor<float> Amplitude => CreateFloatPropertyAccessor(2);
        public EffectPropertyAccessor<float> WaveLength => CreateFloatPropertyAccessor(3);
        public EffectPropertyAccessor<float> Lobes => CreateFloatPropertyAccessor(4);
        public EffectPropertyAccessor<float> Damping => CreateFloatPropertyAccessor(5);
        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(6);
        public EffectPropertyAccessor<float> Phase => CreateFloatPropertyAccessor(7);
        public EffectPropertyAccessor<Point2Float> Center => CreatePoint2FloatAsVector2FloatPropertyAccessor(8);
        public EffectPropertyAccessor<RectFloat> Bounds => CreateRectFloatAsVector4FloatPropertyAccessor(9);
    }

    private sealed unsafe class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Created in OnInitialize, so it is null until then. Dispose frees it.
        /// </summary>
        private PixelShaderTransform<SampleMapShader> transform = null!;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref transform, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The defaults are assigned before the transform is created and before the base class
        /// initializes.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.Pattern.SetValue(PdnWavesPattern.Linear);
            Properties.Waveform.SetValue(PdnWavesWaveform.Sine);
            Properties.Amplitude.SetValue(100.0f);
            Properties.WaveLength.SetValue(100.0f);
            Properties.Lobes.SetValue(6.0f);
            Properties.Damping.SetValue(0);
            Properties.Angle.SetValue(0f);
            Properties.Phase.SetValue(0f);
            Properties.Center.SetValue(new Point2Float(0.0f, 0.0f));
            Properties.Bounds.SetValue(RectFloat.Zero);

            transform = new(EffectContext);

            base.OnInitialize();
        }

        /// <summary>
        /// Rebuilds and uploads the constants on every prepare, whatever the change type. When
        /// amplitude is zero the shader would return its input unchanged anyway (offset times 0),
        /// so the graph passes input 0 through and skips the shader pass.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var shader = CreateShader(this.Properties);
            transform.SetConstants(ref shader);

            if (Properties.Amplitude.GetValue() == 0f)
            {
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                TransformGraph.SetSingleTransformNode(transform);
            }

            base.OnPrepareForRender(changeType);
        }
    }

    // The shader outputs a sample map where each pixel contains the displaced scene position in xy;
    // the amplitude and damping falloff are applied here, and z and w are constant.
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SampleMapShader
        : IPixelShader<SampleMapShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SampleMapShader>.CreateTransform(in SampleMapShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        // Pattern and waveform values are passed as integers instead of shader enums because ComputeSharp's AST
        // interop path does not reliably handle enum-typed fields during restricted HLSL compilation.
        private readonly int pattern;
        private readonly int waveform;
        private readonly float amplitude;
        private readonly float invWaveLength;
        private readonly float lobes;
        private readonly float dampingLog2;
        private readonly Float2 direction;
        private readonly float phase;
        private readonly Float2 center;
        private readonly Float4 bounds;

        /// <summary>
        /// invSqrt2 rescales the diamond distance, and harmonicsNormalize scales down the summed
        /// harmonics. steppedSineLevels sets the quantization step of the fallback waveform to 1/4.
        /// </summary>
        private const float invTau = 1.0f / MathF.Tau;
        private const float invSqrt2 = 0.70710677f;
        private const float minRadius = 1E-6f;
        private const float minSpan = 1E-6f;
        private const float harmonicsNormalize = 0.33333334f;
        private const float steppedSineLevels = 4.0f;

        private const int waveformSine = 0;
        private const int waveformTriangle = 1;
        private const int waveformSawtooth = 2;
        private const int waveformSquare = 3;
        private const int waveformSemicircle = 4;
        private const int waveformHarmonics = 5;

        private const int patternLinear = 0;
        private const int patternRadial = 1;
        private const int patternLongitudinalLinear = 2;
        private const int patternTangential = 3;
        private const int patternSquareRings = 4;
        private const int patternDiamondRings = 5;
        private const int patternCrossed = 6;
        private const int patternAngular = 7;
        private const int patternSpiral = 8;

        /// <summary>
        /// Each branch picks a wave coordinate measured in cycles and a unit-or-shorter offset
        /// direction. The offset is multiplied by the waveform value at cycles + phase, then by
        /// amplitude and the damping falloff. Linear, longitudinal, crossed and angular patterns
        /// keep falloff at 1.
        /// </summary>
        public Float4 Execute()
        {
            var scenePos = D2D.GetInput(0).XY;

            // All per-pixel geometry is derived from the absolute scene coordinate and the effect bounds.
            // That keeps the computation local and avoids needing any per-instance scratch textures or loop-carried
            // state during shader execution, which is the key difference from the CPU renderer's cached sample map.
            var delta = scenePos - center;
            var radius = Hlsl.Sqrt(Hlsl.Dot(delta, delta));
            // Because the radius is clamped to minRadius, a pixel exactly at the center gets a
            // zero radialDir instead of NaN. Radial-direction patterns therefore leave the center
            // undisplaced.
            var radialDir = delta / Hlsl.Max(radius, minRadius);
            var perpDirection = new Float2(-direction.Y, direction.X);

            Float2 offset;
            var falloff = 1.0f;
            if (pattern == patternLinear)
            {
                // Projects the pixel onto the wave direction. With a wavelength of 100, a pixel 25
                // units along the direction is at 0.25 cycles, where a sine with zero phase
                // reaches 1, so the offset is a full amplitude sideways (along perpDirection).
                var cycles = Hlsl.Dot(delta, direction) * invWaveLength;
                offset = perpDirection * GetWaveValue(cycles + phase);
            }
            else if (pattern == patternLongitudinalLinear)
            {
                var cycles = Hlsl.Dot(delta, direction) * invWaveLength;
                offset = direction * GetWaveValue(cycles + phase);
            }
            else if (pattern == patternCrossed)
            {
                var acrossCycles = Hlsl.Dot(delta, perpDirection) * invWaveLength;
                var alongCycles = Hlsl.Dot(delta, direction) * invWaveLength;
                // The wave running across the direction pushes along it and the wave running along
                // it pushes across it, so the two offsets add up on both axes.
                offset = direction * GetWaveValue(acrossCycles + phase) + perpDirection * GetWaveValue(alongCycles + phase);
            }
            else if (pattern == patternRadial)
            {
                var cycles = radius * invWaveLength;
                offset = radialDir * GetWaveValue(cycles + phase);
                falloff = GetDampingFalloff(cycles);
            }
            else if (pattern == patternTangential)
            {
                var cycles = radius * invWaveLength;
                offset = new Float2(-radialDir.Y, radialDir.X) * GetWaveValue(cycles + phase);
                falloff = GetDampingFalloff(cycles);
            }
            else if (pattern == patternSquareRings)
            {
                // Chebyshev distance, so lines of equal phase are squares around the center. The
                // push is still along the true radial direction.
                var cycles = Hlsl.Max(Hlsl.Abs(delta.X), Hlsl.Abs(delta.Y)) * invWaveLength;
                offset = radialDir * GetWaveValue(cycles + phase);
                falloff = GetDampingFalloff(cycles);
            }
            else if (pattern == patternDiamondRings)
            {
                // Manhattan distance times 1/sqrt(2). On a diagonal, (d, d) gives 2d/sqrt(2) =
                // sqrt(2)·d, the same as the Euclidean radius, so diamond rings share the radial
                // ring spacing there.
                var cycles = (Hlsl.Abs(delta.X) + Hlsl.Abs(delta.Y)) * (invWaveLength * invSqrt2);
                offset = radialDir * GetWaveValue(cycles + phase);
                falloff = GetDampingFalloff(cycles);
            }
            else if (pattern == patternAngular)
            {
                // atan2/tau lies in [-0.5, 0.5], so multiplying by lobes gives that many wave
                // cycles once around the center, whatever the radius.
                var angularCycles = (Hlsl.Atan2(delta.Y, delta.X) * invTau) * lobes;
                offset = radialDir * GetWaveValue(angularCycles + phase);
            }
            else if (pattern == patternSpiral)
            {
                var radialCycles = radius * invWaveLength;
                var angularCycles = (Hlsl.Atan2(delta.Y, delta.X) * invTau) * lobes;
                var cycles = radialCycles + angularCycles;
                offset = radialDir * GetWaveValue(cycles + phase);
                // Only the radial part drives damping, so the falloff stays the same all the way
                // around each turn of the spiral.
                falloff = GetDampingFalloff(radialCycles);
            }
            else
            {
                // Any other pattern value measures each edge distance as a fraction of the
                // center-to-edge span, which is 0 at an edge and 1 at the center. With bounds 0 to
                // 200 and center 100, x = 50 gives nearLeft = 0.5. The smallest span converts the
                // nearest fraction back into distance units before the division by wavelength.
                var distLeft = scenePos.X - bounds.X;
                var distRight = bounds.Z - scenePos.X;
                var distTop = scenePos.Y - bounds.Y;
                var distBottom = bounds.W - scenePos.Y;

                var spanLeft = Hlsl.Max(center.X - bounds.X, minSpan);
                var spanRight = Hlsl.Max(bounds.Z - center.X, minSpan);
                var spanTop = Hlsl.Max(center.Y - bounds.Y, minSpan);
                var spanBottom = Hlsl.Max(bounds.W - center.Y, minSpan);

                var nearLeft = distLeft / spanLeft;
                var nearRight = distRight / spanRight;
                var nearTop = distTop / spanTop;
                var nearBottom = distBottom / spanBottom;
                var nearX = Hlsl.Min(nearLeft, nearRight);
                var nearY = Hlsl.Min(nearTop, nearBottom);
                var reference = Hlsl.Min(
                    Hlsl.Min(spanLeft, spanRight),
                    Hlsl.Min(spanTop, spanBottom));
                var cycles = Hlsl.Min(nearX, nearY) * reference * invWaveLength;

                // Each axis points away from the nearer edge, toward the center. weightX
                // approaches 1 when nearX is small, so near a left or right edge the push is
                // mostly horizontal.
                var axisX = new Float2(nearLeft < nearRight ? 1.0f : -1.0f, 0.0f);
                var axisY = new Float2(0.0f, nearTop < nearBottom ? 1.0f : -1.0f);
                var weightX = nearY / Hlsl.Max(nearX + nearY, minSpan);
                var inward = Hlsl.Normalize(axisX * weightX + axisY * (1.0f - weightX));
                offset = inward * GetWaveValue(cycles + phase);
                falloff = GetDampingFalloff(cycles);
            }

            // z and w are constant, so only xy carries the sampled position.
            var xy = scenePos + offset * (amplitude * falloff);
            return new(xy, 0.0f, 1.0f);
        }

        /// <summary>
        /// exp2(cycles · log2(base)) equals base^cycles. With a base of 0.5, three cycles out the
        /// falloff is 0.125.
        /// </summary>
        private float GetDampingFalloff(float cycles)
        {
            return Hlsl.Exp2(cycles * dampingLog2);
        }

        /// <summary>
        /// t is in cycles and all branches repeat every whole cycle. Triangle and sawtooth are
        /// shifted so that at t = 0 they are 0 and rising, like the sine, and the square wave is +1
        /// for the first half cycle.
        /// </summary>
        private float GetWaveValue(float t)
        {
            float value;

            if (waveform == waveformSine)
            {
                value = Hlsl.Sin(t * MathF.Tau);
            }
            else if (waveform == waveformTriangle)
            {
                value = 1.0f - 4.0f * Hlsl.Abs(Hlsl.Frac(t + 0.25f) - 0.5f);
            }
            else if (waveform == waveformSawtooth)
            {
                value = 2.0f * Hlsl.Frac(t + 0.5f) - 1.0f;
            }
            else if (waveform == waveformSquare)
            {
                value = Hlsl.Frac(t) < 0.5f ? 1.0f : -1.0f;
            }
            else if (waveform == waveformSemicircle)
            {
                // Each half cycle maps to x from -1 to 1 and draws sqrt(1 - x²), a half circle
                // that is positive in the first half and negative in the second.
                var fraction = Hlsl.Frac(t);
                var halfFraction = fraction < 0.5f ? fraction : fraction - 0.5f;
                var x = halfFraction * 4.0f - 1.0f;
                var lobe = Hlsl.Sqrt(Hlsl.Max(0.0f, 1.0f - x * x));
                value = fraction < 0.5f ? lobe : -lobe;
            }
            else if (waveform == waveformHarmonics)
            {
                var sum = Hlsl.Sin(t * MathF.Tau);
                sum += 0.5f * Hlsl.Sin(t * 2.0f * MathF.Tau);
                sum += 0.25f * Hlsl.Sin(t * 4.0f * MathF.Tau);
                // The harmonic amplitudes add up to 1.75, so the 1/3 factor keeps the result below
                // 0.6 in magnitude.
                value = sum * harmonicsNormalize;
            }
            else
            {
                // The fallback waveform rounds the sine to the nearest quarter, so 0.8 becomes
                // floor(3.2 + 0.5) / 4 = 0.75.
                var sine = Hlsl.Sin(t * MathF.Tau);
                value = Hlsl.Floor(sine * steppedSineLevels + 0.5f) / steppedSineLevels;
            }

            return value;
        }

        /// <summary>
        /// A stdcall entry point that unmanaged code can call to create the effect implementation
        /// for this shader. It returns the creation call's int result and writes the new
        /// implementation through effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SampleMapShader>(effectImpl);
        }
    }
}
