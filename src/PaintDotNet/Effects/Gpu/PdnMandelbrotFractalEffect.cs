/*
 * Renders a Mandelbrot fractal as a GPU source effect with no inputs. Props declares seven
 * properties with their defaults and ranges. Impl's OnPrepareForRender reads and clamps those
 * values, then rebuilds the transform graph: it creates one MandelbrotFractalShader transform per
 * sub-pixel sample offset and wires them all into the resolvePartials node. When the alpha mode is
 * not Premultiplied, a ConvertAlphaEffect node after resolvePartials turns the premultiplied
 * result into straight alpha. OnInitialize must run first, because it creates the two shared nodes
 * that later graph building dereferences.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMandelbrotFractalEffect
        : CustomEffect<PdnMandelbrotFractalEffect.Props>
    {
        public PdnMandelbrotFractalEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : CustomEffectProperties
        {
            /// <summary>
            /// Each call returns a fresh Impl, so every effect instance keeps its own transforms.
            /// </summary>
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return PdnResources.GetString("MandelbrotFractalEffect.Name");
            }

            protected internal override string GetCategory() => EffectCategories.Source;

            protected internal override string GetAuthor() => "Paint.NET";

            protected internal override string? GetDescription() => "Renders a Mandelbrot fractal.";

            /// <summary>
            /// The first argument is the property slot, and each accessor in Props uses a distinct
            /// slot from 0 to 6. Size is stored as a two-float vector and exposed as a SizeFloat.
            /// </summary>
            public EffectPropertyAccessor<SizeFloat> Size
            {
                get
                {
                    return CreateSizeFloatAsVector2FloatPropertyAccessor(0, sizeSpec);
                }
            }

            public EffectPropertyAccessor<Vector2Float> Offset
            {
                get
                {
                    return CreateVector2FloatPropertyAccessor(1, offsetSpec);
                }
            }

            public EffectPropertyAccessor<float> Factor
            {
                get
                {
                    return CreateFloatPropertyAccessor(2, factorSpec);
                }
            }

            public EffectPropertyAccessor<float> Zoom
            {
                get
                {
                    return CreateFloatPropertyAccessor(3, zoomSpec);
                }
            }

            public EffectPropertyAccessor<float> Angle
            {
                get
                {
                    return CreateFloatPropertyAccessor(4, angleSpec);
                }
            }

            public EffectPropertyAccessor<int> Quality
            {
                get
                {
                    return CreateInt32PropertyAccessor(5, qualitySpec);
                }
            }

            public EffectPropertyAccessor<PdnMandelbrotFractalAlphaMode> AlphaMode
            {
                get
                {
                    return CreateEnumPropertyAccessor<PdnMandelbrotFractalAlphaMode>(6, alphaModeSpec);
                }
            }

            /// <summary>
            /// OnPrepareForRender clamps size on its own, with a lower bound of 0.0001, so that 1 /
            /// size.Height stays finite.
            /// </summary>
            private static readonly EffectPropertyValueSpec sizeSpec = new(
                defaultValue: new SizeFloat(1024, 1024),
                minValue: new SizeFloat(1f, 1f),
                maxValue: new SizeFloat(float.MaxValue, float.MaxValue));

            /// <summary>
            /// Null bounds leave offset, angle and alpha mode unrestricted by the spec.
            /// </summary>
            private static readonly EffectPropertyValueSpec offsetSpec = new(
                defaultValue: new Vector2Float(0, 0),
                null,
                null);

            private static readonly EffectPropertyValueSpec factorSpec = new(
                defaultValue: 1f,
                minValue: 1f,
                maxValue: 10f);

            /// <summary>
            /// Zoom feeds newZoom = 1 + 20 * zoom, so the minimum 0.0001 gives 1.002 and the
            /// default 10 gives 201.
            /// </summary>
            private static readonly EffectPropertyValueSpec zoomSpec = new(
                defaultValue: 10f,
                minValue: 0.0001f,
                maxValue: float.MaxValue);

            private static readonly EffectPropertyValueSpec angleSpec = new(
                defaultValue: 0f,
                null,
                null);

            /// <summary>
            /// Quality selects how many sample offsets EffectHelpers.GetRgssOffsetsCount returns,
            /// and that count is the number of shader transforms.
            /// </summary>
            private static readonly EffectPropertyValueSpec qualitySpec = new(
                defaultValue: 2,
                minValue: 1,
                maxValue: 8);

            private static readonly EffectPropertyValueSpec alphaModeSpec = new(
                defaultValue: PdnMandelbrotFractalAlphaMode.Premultiplied,
                null,
                null);
        }

        internal sealed partial class Impl : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Holds one shader transform per sample. Entries persist across renders, and the list
            /// length is reset to the current sample count on each prepare.
            /// </summary>
            private PooledArrayList<PixelShaderTransform<MandelbrotFractalShader>> mandelbrotFractalTransforms;
            /// <summary>
            /// Both nodes stay null until OnInitialize creates them.
            /// </summary>
            private EffectTransform<WeightedAverageEffect>? resolvePartials;
            private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

            public Impl()
            {
                mandelbrotFractalTransforms = PooledArrayList<PixelShaderTransform<MandelbrotFractalShader>>.Get();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Each transform is disposed before the pooled list itself is released, and
                    // only when disposing is true.
                    DisposableUtil.FreeContents<PixelShaderTransform<MandelbrotFractalShader>>(mandelbrotFractalTransforms);
                }
                DisposableUtil.Free(ref mandelbrotFractalTransforms, disposing);

                DisposableUtil.Free(ref resolvePartials, disposing);
                DisposableUtil.Free(ref convertOutputAlpha, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // These values match the spec defaults.
                Properties.Size.SetValue(new SizeFloat(1024, 1024));
                Properties.Offset.SetValue(Vector2Float.Zero);
                Properties.Factor.SetValue(1f);
                Properties.Zoom.SetValue(10f);
                Properties.Angle.SetValue(0f);
                Properties.Quality.SetValue(2);
                Properties.AlphaMode.SetValue(PdnMandelbrotFractalAlphaMode.Premultiplied);

                // Both shared nodes are created once here and reused by every graph rebuild.
                resolvePartials = new EffectTransform<WeightedAverageEffect>(new(EffectContext), true);
                convertOutputAlpha = new EffectTransform<ConvertAlphaEffect>(new(EffectContext), true);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                // Only positive values are allowed, because the shader divides by height through
                // invH.
                SizeFloat sizeProp = Properties.Size.GetValue();
                SizeFloat size = new(
                    Math.Clamp(sizeProp.Width, 0.0001f, float.MaxValue),
                    Math.Clamp(sizeProp.Height, 0.0001f, float.MaxValue));

                Vector2Float offset = Properties.Offset.GetValue();

                // The spec ranges are repeated here, so the shader always receives bounded values
                // whatever the property holds.
                float factor = Math.Clamp(Properties.Factor.GetValue(), 1f, 10f);
                float zoom = Math.Clamp(Properties.Zoom.GetValue(), 0.0001f, float.MaxValue);
                float angle = Properties.Angle.GetValue();
                int quality = Math.Clamp(Properties.Quality.GetValue(), 1, 8);
                PdnMandelbrotFractalAlphaMode alphaMode = Properties.AlphaMode.GetValue();

                // For example, zoom 10 gives newZoom 201, and the shader's invZoom is then about
                // 0.004975.
                float newZoom = 1f + 20f * zoom;
                float angleTheta = float.DegreesToRadians(angle);

                // The graph is rebuilt from scratch on every prepare, so the nodes added below are
                // the whole graph.
                TransformGraph.Clear();

                int partialsCount = EffectHelpers.GetRgssOffsetsCount(quality);

                // Transforms beyond the new sample count are disposed before the count shrinks.
                // For example, going from 4 samples to 2 disposes indices 2 and 3.
                for (int i = partialsCount; i < mandelbrotFractalTransforms.Count; ++i)
                {
                    mandelbrotFractalTransforms[i]?.Dispose();
                }

                TransformGraph.AddNode(resolvePartials!);
                if (alphaMode != PdnMandelbrotFractalAlphaMode.Premultiplied)
                {
                    TransformGraph.AddNode(convertOutputAlpha!);
                }

                mandelbrotFractalTransforms.Count = partialsCount;
                // The input count must equal the sample count so that each shader can connect to
                // its own input index i.
                resolvePartials!.Effect.InputCount = partialsCount;

                for (int i = 0; i < partialsCount; ++i)
                {
                    // A transform is created only for a slot that holds none, so surviving
                    // transforms are reused.
                    mandelbrotFractalTransforms[i] ??= new(EffectContext);

                    // The per-sample offset plus the user offset becomes the shader's
                    // scenePosOffset, which shifts every pixel's scene position by that amount.
                    Vector2Float rgssOffset = EffectHelpers.GetRgssOffset(quality, i);
                    rgssOffset += offset; 

                    // Unsafe.As reinterprets the two-float structs as Float2. The arguments must
                    // follow the shader's field declaration order: size, scenePosOffset, invH,
                    // zoom, invZoom, factor, angle, angleTheta.
                    mandelbrotFractalTransforms[i].SetConstants(new MandelbrotFractalShader(
                        Unsafe.As<SizeFloat, Float2>(ref size),
                        Unsafe.As<Vector2Float, Float2>(ref rgssOffset),
                        1.0f / size.Height,
                        newZoom,
                        1.0f / newZoom,
                        factor,
                        angle,
                        angleTheta));

                    TransformGraph.AddNode(mandelbrotFractalTransforms[i]);

                    TransformGraph.ConnectNode(mandelbrotFractalTransforms[i], resolvePartials, i);
                }

                if (alphaMode == PdnMandelbrotFractalAlphaMode.Premultiplied)
                {
                    TransformGraph.SetOutputNode(resolvePartials);
                }
                else
                {
                    // The shader emits premultiplied color, so only the straight-alpha mode needs
                    // this conversion.
                    convertOutputAlpha!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.PremultipliedToStraight);
                    TransformGraph.ConnectNode(resolvePartials, convertOutputAlpha, 0);

                    TransformGraph.SetOutputNode(convertOutputAlpha);
                }

                base.OnPrepareForRender(changeType);
            }

            [D2DInputCount(0)]
            [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            [AutoConstructor]
            internal readonly partial struct MandelbrotFractalShader
                : IPixelShader<MandelbrotFractalShader>
            {
                /// <summary>
                /// The const max below is a compile-time constant, so its declaration order does
                /// not matter. The value is 1 / ln(100000), about 1 / 11.513.
                /// </summary>
                private static readonly float invLogMax = 1.0f / Hlsl.Log(max);

                private const float max = 100000f;

                /// <summary>
                /// Subtracting these from the scalar color value c and saturating staggers the
                /// channels: alpha rises once c &gt; 0, blue once c &gt; 1, green once c &gt; 2,
                /// and red only once c &gt; 3.
                /// </summary>
                private static readonly Float4 rgbaOffsets = new(3f, 2f, 1f, 0f);
                /// <summary>
                /// This fixed point in the complex plane is where uv = (0, 0) maps after the zoom,
                /// so it is the view centre before the user offset.
                /// </summary>
                private static readonly Float2 offset = new(-.7f, -.29f);

                public readonly Float2 size;

                private readonly Float2 scenePosOffset;

                /// <summary>
                /// The reciprocals are computed on the CPU so the shader multiplies instead of
                /// dividing.
                /// </summary>
                private readonly float invH;
                private readonly float zoom;
                private readonly float invZoom;
                private readonly float factor;
                private readonly float angle;
                private readonly float angleTheta;

                static IPixelShaderTransformImpl IPixelShader<MandelbrotFractalShader>.CreateTransform(in MandelbrotFractalShader shader)
                {
                    return PixelShaderTransforms.CreateDefault(in shader);
                }

                public Float4 Execute()
                {
                    float2 scenePos = D2D.GetScenePosition().XY + scenePosOffset;
                    // Coordinates are centred and scaled by height. For a 1024x1024 size, scene
                    // position (512, 512) gives uv (0, 0) and (1024, 512) gives (1, 0).
                    float2 uv = (2f * scenePos - size) * invH;

                    // radius
                    float r = Hlsl.Sqrt(Hlsl.Dot(uv, uv));

                    // polar theta
                    float t = Hlsl.Atan2(uv.Y, uv.X);

                    // rotation
                    float tP = t + angleTheta;

                    // polar to cartesian
                    float2 sincosTP = default;
                    // SinCos writes sin to X and cos to Y, so .YX yields (cos, sin). That rebuilds
                    // the point rotated by angleTheta at the same radius.
                    Hlsl.SinCos(tP, out sincosTP.X, out sincosTP.Y);
                    float2 uvPrime = r * sincosTP.YX;

                    // apply zoom and offset
                    float2 ri = (uvPrime * invZoom) + offset;

                    // For example, with factor 1 and m = 10, c = 74 / 256 ≈ 0.289, giving zero RGB
                    // and alpha about 0.289.
                    float m = Mandelbrot(ri.X, ri.Y, factor);
                    float c = (64+factor*m)/256;

                    // Clamp the color components to the range [0, 1]
                    float4 straight = Hlsl.Saturate(c - rgbaOffsets);

                    // Multiply Alpha
                    return new(straight.RGB * straight.A, straight.A);
                }

                /// <summary>
                /// Iterates z = z² + (r + i·i) from zero until |z|² reaches max or c·factor reaches
                /// 1024. That caps the loop at 1024 iterations for factor 1 and 103 for factor 10.
                /// The return value subtracts ln|z|² / ln(max) for a smooth count, and that term is
                /// at least 1 for a point that escaped.
                /// </summary>
                private static float Mandelbrot(float r, float i, float factor)
                {
                    int c = 0;
                    float x = 0.0f;
                    float y = 0.0f;
                    while ((c*factor) < 1024 && (x * x + y * y) < max)
                    {
                        float t = x;
                        x = x * x - y * y + r;
                        y = 2 * t * y + i;
                        ++c;
                    }
                    return c - Hlsl.Log(y * y + x * x) * invLogMax;
                }

                /// <summary>
                /// Native entry point with stdcall convention that creates the Direct2D effect for
                /// this shader through ComputeSharp.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
                internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<MandelbrotFractalShader>(effectImpl);
            }
        }
    }
}
