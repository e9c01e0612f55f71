/*
 * Renders an image on the GPU as flat Voronoi panes of glass held together by lead lines, as a
 * Direct2D custom effect. The property class declares the settings. On each prepare, Impl clamps
 * them, converts the lead color into linear light, and rebuilds a chain of nodes: alpha
 * conversion, an optional conversion to linear color, edge clamping, an optional square blur, the
 * pixel shader, an optional conversion back, and a final alpha conversion. For each pixel the
 * shader finds the nearest jittered feature point and reads the input at that point. It blends
 * across the nearest bisector, overlays lead by distance to that bisector, and shades a bevel from
 * finite differences of a height field. The shader transform grows requested rectangles by an
 * offset derived from the cell size, so the shader's far samples are available.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static System.Math;
using static ComputeSharp.Hlsl;

using Props = PaintDotNet.Effects.Gpu.PdnStainedGlassEffect.Props;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Transforms an image into flat polygonal panes of glass ("Stained Glass").
    /// </summary>
    /// <remarks>
    /// <para>
    /// The panes are Voronoi cells of a lattice of jittered feature points, separated by
    /// lead lines.
    /// </para>
    /// <para>
    /// Pane brightness is modulated by a bevel lit from a single direction, scaled by
    /// <see cref="Props.BevelDepth"/>.
    /// </para>
    /// </remarks>
    public sealed partial class PdnStainedGlassEffect : CustomEffect<Props>
    {
        /// <inheritdoc/>
        public PdnStainedGlassEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Specifies the properties for the stained glass effect.
        /// </summary>
        public sealed class Props : CustomEffectProperties
        {
            /// <summary>
            /// The three values appear to be the default, lower bound and upper bound.
            /// OnPrepareForRender clamps cell size, border width and bevel depth to the same
            /// ranges, but passes the light angle through unclamped.
            /// </summary>
            private static readonly EffectPropertyValueSpec cellSizeSpec = new(20.0f, 2.0f, 250.0f);
            private static readonly EffectPropertyValueSpec borderWidthSpec = new(0.15f, 0.0f, 1.0f);
            private static readonly EffectPropertyValueSpec bevelDepthSpec = new(0.5f, 0.0f, 1.0f);
            private static readonly EffectPropertyValueSpec lightAngleSpec = new(135.0f, 0.0f, 360.0f);
            private static readonly EffectPropertyValueSpec leadColorSpec = new(new ColorRgb96Float(0.0f, 0.0f, 0.0f));
            private static readonly EffectPropertyValueSpec cellColorModeSpec = new(PdnStainedGlassCellColorMode.Average);
            private static readonly EffectPropertyValueSpec centerSpec = new(Point2Float.BoxedZero);
            private static readonly EffectPropertyValueSpec seedSpec = new(0u);
            private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnStainedGlassAlphaMode.Premultiplied);

            /// <inheritdoc/>
            protected override CustomEffectImpl CreateImpl() => new Impl();

            /// <inheritdoc/>
            protected internal override string GetDisplayName()
                => PdnResources.GetString("StainedGlassEffect.Name");

            /// <inheritdoc/>
            protected internal override string GetCategory()
                => EffectCategories.Stylize;

            /// <inheritdoc/>
            protected internal override string GetAuthor()
                => "Paint.NET";

            /// <inheritdoc/>
            protected internal override string GetDescription()
                => "Breaks the image into flat polygonal panes of glass held together by a lead lattice.";

            /// <summary>
            /// Gets an accessor for the input to this effect.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Gets an accessor for the <see cref="CellSize"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<float> CellSize => CreateFloatPropertyAccessor(0, cellSizeSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="BorderWidth"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<float> BorderWidth => CreateFloatPropertyAccessor(1, borderWidthSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="BevelDepth"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<float> BevelDepth => CreateFloatPropertyAccessor(2, bevelDepthSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="LightAngle"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<float> LightAngle => CreateFloatPropertyAccessor(3, lightAngleSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="LeadColor"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<ColorRgb96Float> LeadColor => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(4, leadColorSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="CellColorMode"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<PdnStainedGlassCellColorMode> CellColorMode => CreateEnumPropertyAccessor<PdnStainedGlassCellColorMode>(5, cellColorModeSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="Center"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<Point2Float> Center => CreatePoint2FloatAsVector2FloatPropertyAccessor(6, centerSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="Seed"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<uint> Seed => CreateUInt32PropertyAccessor(7, seedSpec);

            /// <summary>
            /// Gets an accessor for the <see cref="InputColorContext"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext => CreateColorContextPropertyAccessor(8);

            /// <summary>
            /// Gets an accessor for the <see cref="AlphaMode"/> effect property.
            /// </summary>
            public EffectPropertyAccessor<PdnStainedGlassAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnStainedGlassAlphaMode>(9, alphaModeSpec);
        }

        /// <summary>
        /// Owns the Direct2D nodes and the cached color state. Each prepare pushes constants into
        /// the nodes and wires them into a fresh transform graph.
        /// </summary>
        private sealed class Impl : CustomEffectImpl<Props>
        {
            // The directional light points this far above the horizon.
            private const float lightElevationSin = 0.5f;
            /// <summary>
            /// Together with the sine above, this is a 30 degree elevation. The light vector built
            /// from it has unit length for any azimuth: cos² + sin² = 0.75 + 0.25 = 1.
            /// </summary>
            private const float lightElevationCos = 0.866025403784439f; //sqrt(3) / 2

            /// <summary>
            /// Pipeline nodes in the order the graph connects them. The two color-management nodes
            /// are added only when an input color context is set.
            /// </summary>
            private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
            private EffectTransform<ColorManagementEffect>? toLinear;
            private EffectTransform<BorderEffect2>? border;
            private EffectTransform<SquareBlurEffect>? blur;
            private EffectTransform<PixelShaderEffect<StainedGlassShader>>? stainedGlass;
            private EffectTransform<ColorManagementEffect>? toInputSpace;
            private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

            /// <summary>
            /// Cached color state. The context is held as this object's own reference, the linear
            /// context is derived from it, and the lead color is stored both as last seen and as
            /// converted. Together they let the conversion be skipped when neither the context nor
            /// the color changed.
            /// </summary>
            private IDeviceColorContext? inputColorContext;
            private IDeviceColorContext? inputColorContextLinear;
            private ColorRgb96Float? leadColorSource;
            private ColorRgb96Float leadColorLinear;

            public Impl()
            {
            }

            /// <summary>
            /// Frees every node and both cached color contexts. The lead color fields are plain
            /// values and need nothing.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref convertInputAlpha, disposing);
                DisposableUtil.Free(ref toLinear, disposing);
                DisposableUtil.Free(ref border, disposing);
                DisposableUtil.Free(ref blur, disposing);
                DisposableUtil.Free(ref stainedGlass, disposing);
                DisposableUtil.Free(ref toInputSpace, disposing);
                DisposableUtil.Free(ref convertOutputAlpha, disposing);
                DisposableUtil.Free(ref inputColorContext, disposing);
                DisposableUtil.Free(ref inputColorContextLinear, disposing);

                base.Dispose(disposing);
            }

            /// <summary>
            /// Sets each property to the same default its spec declares, then creates the seven
            /// nodes once, so prepares only reconfigure and reconnect them.
            /// </summary>
            protected override void OnInitialize()
            {
                Properties.CellSize.SetValue(20.0f);
                Properties.BorderWidth.SetValue(0.15f);
                Properties.BevelDepth.SetValue(0.5f);
                Properties.LightAngle.SetValue(135.0f);
                Properties.LeadColor.SetValue(new ColorRgb96Float(0.0f, 0.0f, 0.0f));
                Properties.Seed.SetValue(0u);
                Properties.CellColorMode.SetValue(PdnStainedGlassCellColorMode.Average);
                Properties.Center.SetValue(Point2Float.Zero);
                Properties.InputColorContext.SetValue(null);
                Properties.AlphaMode.SetValue(PdnStainedGlassAlphaMode.Premultiplied);
                convertInputAlpha = new(new(EffectContext), true);
                toLinear = new(new(EffectContext), true);
                border = new(new(EffectContext), true);
                blur = new(new(EffectContext), true);
                stainedGlass = new(new(EffectContext), true);
                toInputSpace = new(new(EffectContext), true);
                convertOutputAlpha = new(new(EffectContext), true);

                // Clamping makes samples beyond the image edge repeat the edge pixels. Without it,
                // blurred averages and feature points near the border would read transparent
                // surroundings.
                border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);
                // Both color conversions treat their pixels as straight alpha.
                toLinear.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);
                toInputSpace.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);

                base.OnInitialize();
            }

            /// <summary>
            /// Runs before rendering. It reads and clamps the properties, refreshes the cached
            /// color state, derives the shader constants, and rebuilds the whole graph every time.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                var cellSize = Math.Clamp(Properties.CellSize.GetValue(), 2.0f, 250.0f);
                var borderWidth = Math.Clamp(Properties.BorderWidth.GetValue(), 0.0f, 1.0f);
                var bevelDepth = Math.Clamp(Properties.BevelDepth.GetValue(), 0.0f, 1.0f);
                // Left unclamped because cosine and sine wrap any angle; for example, 495 degrees
                // lights exactly like 135.
                var lightAngle = Properties.LightAngle.GetValue();
                var leadColorSource = Properties.LeadColor.GetValue();
                var seed = Properties.Seed.GetValue();
                var center = Properties.Center.GetValue();
                var cellColorMode = Properties.CellColorMode.GetValue();
                var alphaMode = Properties.AlphaMode.GetValue();

                // Straight mode maps to ConvertAlphaMode.Straight and every other alpha mode to
                // Premultiplied.
                convertInputAlpha!.Effect.Properties.Mode.SetValue(
                    alphaMode == PdnStainedGlassAlphaMode.Straight
                        ? ConvertAlphaMode.Straight
                        : ConvertAlphaMode.Premultiplied);

                // The local is disposed when the method returns. Any context kept past that point
                // is a separate reference made with CreateRef below.
                using var inputColorContext = Properties.InputColorContext.GetValue();

                // When the input color context changes, the linearized context is recreated
                // and the lead color has to be converted again.
                if (!inputColorContext.IsDefinitelyEqualTo(this.inputColorContext))
                {
                    // Linear-light version of the input context, or scRGB as named by the factory
                    // method. It stays null when no input context is set.
                    var inputColorContextLinear = inputColorContext is null
                        ? null
                        : EffectContext.CreateLinearizedColorContextOrScRgb(inputColorContext);

                    // Stores a new reference to the incoming context and its linearized partner in
                    // place of the previous ones.
                    this.inputColorContext = this.inputColorContext.ReplaceRef(inputColorContext?.CreateRef());
                    this.inputColorContextLinear = this.inputColorContextLinear.ReplaceRef(inputColorContextLinear);
                    // Clearing the cached source color makes the next comparison unequal, so the
                    // lead color is converted again against the new contexts.
                    this.leadColorSource = null;
                }

                // A nullable compared with a value: this is true on the first prepare, after a
                // context change, or when the user picks a new lead color.
                if (this.leadColorSource != leadColorSource)
                {
                    // A temporary color context used only for the conversion below. The finally
                    // block disposes it even if the conversion throws.
                    var sourceColorContext = this.inputColorContext?.ToColorContext();

                    try
                    {
                        // Without an input context the lead color is used as given. Otherwise it
                        // is converted from the input space into the linearized space, and only
                        // its RGB channels are kept, to match the linear pixels the shader blends
                        // it with.
                        var leadColorLinear = sourceColorContext is null
                            ? leadColorSource
                            : ManagedColor.Create((ColorRgba128Float)leadColorSource, sourceColorContext)
                                .Get(this.inputColorContextLinear!)
                                .Rgb;

                        // Both cache fields are written only after the conversion succeeds, so a
                        // failed conversion is retried on the next prepare.
                        this.leadColorSource = leadColorSource;
                        this.leadColorLinear = leadColorLinear;
                    }
                    finally
                    {
                        sourceColorContext?.Dispose();
                    }
                }

                // Average mode blurs with a radius of half a cell, so the single pixel the shader
                // reads at a feature point carries a local average. For example, cellSize 20 gives
                // radius 10. Other modes use radius 0.
                var blurRadius = cellColorMode == PdnStainedGlassCellColorMode.Average
                    ? cellSize * 0.5f
                    : 0.0f;
                blur!.Effect.Properties.Radius.SetValue(blurRadius);
                blur.Effect.Properties.AlphaMode.SetValue(SquareBlurAlphaMode.Premultiplied);
                blur.Effect.Properties.BorderMode.SetValue(BorderMode.Hard);

                // Derived sizes in pixels. With the defaults (cell 20, border 0.15, light 135):
                // inner = 0.15·20·0.5 = 1.5, outer = max(1.0, 0) = 1.0, margin = 2.0, bevel ramp =
                // 1.5 + 5 = 6.5, height delta ≈ 2.167.
                var borderInner = borderWidth * cellSize * 0.5f;
                var borderOuter = MathF.Max(borderInner - 0.5f, 0.0f);
                var borderInnerSafetyMargin = borderInner + 0.5f;
                var bevelRamp = borderInner + (cellSize * 0.25f);
                var heightDelta = bevelRamp * 0.33333334f;
                var lightAngleRadians = lightAngle * (MathF.PI / 180.0f);
                // Azimuth in the plane, with Y negated for Direct2D's downward Y axis, scaled by
                // the elevation cosine. At 135 degrees this gives about (−0.612, −0.612, 0.5).
                var lightDirection = new Float3(MathF.Cos(lightAngleRadians) * lightElevationCos, -MathF.Sin(lightAngleRadians) * lightElevationCos, lightElevationSin);

                // The constant block is built in a fixed positional order that the shader receives
                // as its fields.
                stainedGlass!.Effect.Properties.Constants.SetValue(new(
                    new Float3(leadColorLinear.R, leadColorLinear.G, leadColorLinear.B),
                    lightDirection,
                    cellSize,
                    1.0f / cellSize,
                    new Float2(center.X, center.Y),
                    borderInner,
                    borderOuter,
                    borderInnerSafetyMargin,
                    bevelRamp,
                    heightDelta,
                    bevelDepth,
                    seed));

                // Straight output stays straight; every other alpha mode yields opaque output.
                convertOutputAlpha!.Effect.Properties.Mode.SetValue(
                    alphaMode == PdnStainedGlassAlphaMode.Straight
                        ? ConvertAlphaMode.Straight
                        : ConvertAlphaMode.Opaque);

                // The contexts are set on both conversion nodes every time, but the nodes take
                // part only when the graph below includes them.
                toLinear!.Effect.Properties.SourceColorContext.SetValue(this.inputColorContext);
                toLinear.Effect.Properties.DestinationColorContext.SetValue(this.inputColorContextLinear);
                toInputSpace!.Effect.Properties.SourceColorContext.SetValue(this.inputColorContextLinear);
                toInputSpace.Effect.Properties.DestinationColorContext.SetValue(this.inputColorContext);

                // The graph is emptied first because every node is added again. Branches that
                // depend on the color context can differ from the last prepare.
                TransformGraph.Clear();

                TransformGraph.AddNode(convertInputAlpha!);
                TransformGraph.ConnectToEffectInput(0, convertInputAlpha, 0);

                TransformGraph.AddNode(border!);

                // Without a color context the input goes straight to edge clamping. Otherwise it
                // is first converted to linear light, so blurring and lighting work on linear
                // values.
                if (inputColorContext is null)
                {
                    TransformGraph.ConnectNode(convertInputAlpha, border, 0);
                }
                else
                {
                    TransformGraph.AddNode(toLinear!);
                    TransformGraph.ConnectNode(convertInputAlpha, toLinear, 0);
                    TransformGraph.ConnectNode(toLinear, border, 0);
                }

                // The blur sits between edge clamping and the shader, so the shader samples
                // clamped, possibly averaged pixels.
                TransformGraph.AddNode(blur);
                TransformGraph.ConnectNode(border, blur, 0);

                TransformGraph.AddNode(stainedGlass);
                TransformGraph.ConnectNode(blur, stainedGlass, 0);

                TransformGraph.AddNode(convertOutputAlpha);

                // This mirrors the input branch: a linearized image is converted back to the input
                // space before the final alpha conversion.
                if (inputColorContext is null)
                {
                    TransformGraph.ConnectNode(stainedGlass, convertOutputAlpha, 0);
                }
                else
                {
                    TransformGraph.AddNode(toInputSpace!);
                    TransformGraph.ConnectNode(stainedGlass, toInputSpace, 0);
                    TransformGraph.ConnectNode(toInputSpace, convertOutputAlpha, 0);
                }

                TransformGraph.SetOutputNode(convertOutputAlpha);

                base.OnPrepareForRender(changeType);
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct StainedGlassShader : IPixelShader<StainedGlassShader>
        {
            /// <summary>
            /// Sentinel distance, larger than any real squared lattice distance. It seeds
            /// nearest-point searches and marks skipped bisectors.
            /// </summary>
            private const float noDistance = 1e12f;

            private readonly float3 leadColor;
            private readonly float3 lightDirection;
            /// <summary>
            /// Public because the rectangle-mapping transform reads the cell size to size its
            /// inflation.
            /// </summary>
            public readonly float cellSize;
            private readonly float invCellSize;
            private readonly float2 center;
            private readonly float borderWidth;
            private readonly float borderInner;
            private readonly float borderOuter;
            private readonly float bevelRamp;
            private readonly float reliefGain;
            private readonly float bevelDepth;
            private readonly uint seed;

            /// <summary>
            /// The transform is built from this shader's constants, so its sampling margin follows
            /// the current cell size.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<StainedGlassShader>.CreateTransform(in StainedGlassShader shader)
            {
                return new StainedGlassShaderTransform(in shader);
            }

            /// <summary>
            /// Unmanaged entry point that forwards to the library helper to create the effect for
            /// this shader type.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<StainedGlassShader>(effectImpl);
            }

            /// <summary>
            /// Per-pixel result. It reads the input at the pane's feature point, antialiases pane
            /// edges, applies bevel lighting, overlays lead, and keeps the sampled alpha.
            /// </summary>
            public float4 Execute()
            {
                // Pixel position in scene coordinates, where Direct2D places pixel centers at
                // half-integer values.
                float2 scenePosition = D2D.GetScenePosition().XY;

                var cell = new CellData();
                // Fills the test position and the nearest feature point, both in lattice units,
                // where one unit is one cell.
                LookUpCell(scenePosition, ref cell);

                // The feature position is snapped to a pixel center (the +0.5f after
                // flooring), so each pane reads exactly one source pixel.
                var featurePosition = Floor(new float2(cell.featurePointX, cell.featurePointY) * cellSize + center) + 0.5f;
                // The input is sampled by offset from the current pixel. For example, feature
                // point (0.3, 0.7) with cellSize 20 and center 0 snaps to (6.5, 14.5). Seen from
                // pixel (10.5, 3.5), the offset is (−4, 11).
                var sampleOffset = featurePosition - scenePosition;
                var glass = D2D.SampleInputAtOffset(0, sampleOffset);

                // In pixels. The same call also records the neighbor across the nearest bisector,
                // which the antialiasing below reads.
                var borderDistance = GetBorderDistance(ref cell);

                // With the nearest point found, the distance is not negative. The blend weight
                // therefore runs from an even mix on the bisector to all own glass half a pixel
                // inside.
                if (borderDistance < 0.5f)
                {
                    // Antialias the pane edge by blending toward the neighboring pane
                    // across the nearest bisector.
                    var neighborFeaturePosition = Floor(new float2(cell.edgeFeaturePointX, cell.edgeFeaturePointY) * cellSize + center) + 0.5f;
                    var neighborOffset = neighborFeaturePosition - scenePosition;
                    var neighborGlass = D2D.SampleInputAtOffset(0, neighborOffset);

                    glass = Lerp(neighborGlass, glass, SmoothStep(-0.5f, 0.5f, borderDistance));
                }

                var borderMask = 0.0f;
                if (borderWidth > 0.0f)
                {
                    // The mask is 1 minus a smoothstep between the two edge fields. When
                    // borderInner is below borderOuter, it is full lead up to borderInner and no
                    // lead past borderOuter. A zero borderWidth leaves the mask at 0.
                    borderMask = 1.0f - SmoothStep(borderInner, borderOuter, borderDistance);
                }

                // Modulation is 1 on flat plateaus, above 1 on slopes facing the light and below 1
                // on slopes facing away.
                float3 litGlass = glass.RGB * GetBevelModulation(scenePosition, borderDistance);

                // Limits lit highlights to pure white.
                float3 litCeiling = Max(glass.RGB, new float3(1.0f, 1.0f, 1.0f));

                // Lead replaces the lit glass in proportion to the mask.
                var leaded = Lerp(Min(litGlass, litCeiling), leadColor, borderMask);

                // Alpha comes from the sampled glass, so lead lines inherit the pane's
                // transparency.
                return new float4(leaded, glass.A);
            }

            // Distance, in pixels, from the test position to the nearest bisector between
            // this pane's feature point and a neighboring one. Also records that neighbor.
            private float GetBorderDistance(ref CellData cell)
            {
                // The search covers the 3×3 lattice cells around the test point's cell. Feature
                // points outside that block are not considered.
                var latticeX = (int)Floor(cell.testX);
                var latticeY = (int)Floor(cell.testY);
                var nearest = noDistance;
                // The own point is the default neighbor. If every candidate is skipped, the result
                // stays huge, so no blending, lead or bevel applies.
                cell.edgeFeaturePointX = cell.featurePointX;
                cell.edgeFeaturePointY = cell.featurePointY;

                for (var offsetY = -1; offsetY <= 1; ++offsetY)
                {
                    for (var offsetX = -1; offsetX <= 1; ++offsetX)
                    {
                        var featurePoint = GetFeaturePoint(latticeX + offsetX, latticeY + offsetY);
                        var bisector = GetBisectorDistance(featurePoint, ref cell);

                        if (bisector < nearest)
                        {
                            nearest = bisector;
                            cell.edgeFeaturePointX = featurePoint.X;
                            cell.edgeFeaturePointY = featurePoint.Y;
                        }
                    }
                }

                // Converts lattice units to pixels; for example, 0.05 cells at cellSize 20 is 1
                // pixel.
                return nearest * cellSize;
            }

            // Distance from the test position to the perpendicular bisector between this
            // pane's feature point and another one. A feature point that coincides with the
            // pane's own (including the pane's own) is skipped.
            private float GetBisectorDistance(float2 featurePoint, ref CellData cell)
            {
                // A zero separation means the candidate is the pane's own point, which has no
                // bisector with itself.
                var separationX = featurePoint.X - cell.featurePointX;
                var separationY = featurePoint.Y - cell.featurePointY;
                var separation2 = (separationX * separationX) + (separationY * separationY);
                if (separation2 <= 0.0f)
                {
                    return noDistance;
                }

                var deltaX = featurePoint.X - cell.testX;
                var deltaY = featurePoint.Y - cell.testY;
                var distance = (deltaX * deltaX) + (deltaY * deltaY);
                // The distance to the perpendicular bisector is (|q−t|² − |p−t|²) / (2|q−p|). For
                // example, own point p = (0, 0), candidate q = (2, 0) and test t = (0.5, 0) give
                // (2.25 − 0.25) / 4 = 0.5, and the bisector x = 1 is indeed 0.5 away.
                return (distance - cell.distance) / (2.0f * Sqrt(separation2));
            }

            // Brightness modulation derived from the pane relief: panes rise from their
            // borders to a constant height in their middle (a plateau), so flat fields get
            // a uniform highlight and the lighting direction is a non-factor toward the
            // middle of each pane.
            private float GetBevelModulation(float2 scenePosition, float borderDistance)
            {
                // A zero bevel depth means unmodulated glass.
                if (bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Beyond ramp + 1 pixels, all four samples one pixel away sit on the plateau,
                // where height is constant. The gradient would be zero, so the lookups are
                // skipped.
                if (borderDistance > (bevelRamp + 1.0f))
                {
                    return 1.0f;
                }

                // Central differences over two pixels. Each GetHeight call runs a full cell
                // lookup, so a bevel pixel costs four extra searches.
                float heightLeft = GetHeight(scenePosition - new float2(1.0f, 0.0f));
                float heightRight = GetHeight(scenePosition + new float2(1.0f, 0.0f));
                float heightUp = GetHeight(scenePosition - new float2(0.0f, 1.0f));
                float heightDown = GetHeight(scenePosition + new float2(0.0f, 1.0f));

                // The reliefGain field scales the height difference into a slope before the normal
                // is built.
                var slope = new float2(heightRight - heightLeft, heightDown - heightUp) * reliefGain;
                var normal = Normalize(new float3(-slope.X, -slope.Y, 1.0f));

                var shade = Saturate(Dot(normal, lightDirection));
                // A flat normal (0, 0, 1) against the 0.5 light elevation gives shade 0.5, so
                // 2·shade = 1. Plateaus therefore match the early-out value of 1. A slope facing
                // the light fully gives 2 at depth 1.
                return Lerp(1.0f, 2.0f * shade, bevelDepth);
            }

            // Height of the glass surface at a scene position: 0 at a pane border,
            // rising to 1 over bevelRamp pixels.
            private float GetHeight(float2 scenePosition)
            {
                var cell = new CellData();
                LookUpCell(scenePosition, ref cell);
                // The height comes from the border distance of whichever pane contains that
                // position, so neighboring samples may belong to a different pane.
                return SmoothStep(0.0f, bevelRamp, GetBorderDistance(ref cell));
            }

            // Finds the nearest feature point, visiting a neighboring lattice cell only when
            // it could hold a nearer one.
            private void LookUpCell(float2 scenePosition, ref CellData cell)
            {
                // Reset so the first visited cell always wins.
                cell.distance = noDistance;

                // Test position in lattice units, relative to the user-set center.
                cell.testX = (scenePosition.X - center.X) * invCellSize;
                cell.testY = (scenePosition.Y - center.Y) * invCellSize;
                var latticeX = (int)Floor(cell.testX);
                var latticeY = (int)Floor(cell.testY);

                // The point's own lattice cell is visited first, which usually yields a small
                // distance that prunes most neighbors.
                UpdateCellData(latticeX, latticeY, ref cell);

                // Squared distances from the test point to the left, top, right and bottom edges
                // of its cell. Sums of two of them give the squared distances to the corners. For
                // example, test (3.9, 5.2) gives 0.81, 0.04, 0.01 and 0.64.
                var x2 = cell.testX - latticeX;
                var y2 = cell.testY - latticeY;
                var mx2 = (1.0f - x2) * (1.0f - x2);
                var my2 = (1.0f - y2) * (1.0f - y2);
                x2 *= x2;
                y2 *= y2;

                // A neighbor is visited only if its nearest edge or corner is closer than the best
                // feature point so far. The best distance can shrink after each visit, so later
                // checks prune more.
                if (x2 < cell.distance)
                {
                    UpdateCellData(latticeX - 1, latticeY, ref cell);
                }
                if (y2 < cell.distance)
                {
                    UpdateCellData(latticeX, latticeY - 1, ref cell);
                }
                if (mx2 < cell.distance)
                {
                    UpdateCellData(latticeX + 1, latticeY, ref cell);
                }
                if (my2 < cell.distance)
                {
                    UpdateCellData(latticeX, latticeY + 1, ref cell);
                }
                if (x2 + y2 < cell.distance)
                {
                    UpdateCellData(latticeX - 1, latticeY - 1, ref cell);
                }
                if (mx2 + my2 < cell.distance)
                {
                    UpdateCellData(latticeX + 1, latticeY + 1, ref cell);
                }
                if (x2 + my2 < cell.distance)
                {
                    UpdateCellData(latticeX - 1, latticeY + 1, ref cell);
                }
                if (mx2 + y2 < cell.distance)
                {
                    UpdateCellData(latticeX + 1, latticeY - 1, ref cell);
                }
            }

            /// <summary>
            /// Keeps the candidate only if it is strictly nearer, so on a tie the earlier-visited
            /// point wins.
            /// </summary>
            private void UpdateCellData(int latticeX, int latticeY, ref CellData cell)
            {
                var featurePoint = GetFeaturePoint(latticeX, latticeY);
                var deltaX = featurePoint.X - cell.testX;
                var deltaY = featurePoint.Y - cell.testY;
                var distance = (deltaX * deltaX) + (deltaY * deltaY);

                if (distance < cell.distance)
                {
                    cell.distance = distance;
                    cell.featurePointX = featurePoint.X;
                    cell.featurePointY = featurePoint.Y;
                }
            }

            // Jittered feature point of a lattice cell, from a PCG hash of the lattice
            // coordinates and the seed.
            private float2 GetFeaturePoint(int latticeX, int latticeY)
            {
                // The state depends only on the seed and the lattice coordinates. Every pixel, and
                // every repeat call, therefore gets the same point for a cell.
                var state = HlslRandom.PcgInitializedSeed(seed, new float2(latticeX, latticeY));
                var jitterX = HlslRandom.PcgNextFloat(ref state);
                var jitterY = HlslRandom.PcgNextFloat(ref state);
                return new float2(latticeX + jitterX, latticeY + jitterY);
            }

            /// <summary>
            /// Scratch state for one lookup. It holds the test position in lattice units, the
            /// squared lattice distance to the nearest feature point, that point, and the neighbor
            /// across the nearest bisector.
            /// </summary>
            private struct CellData
            {
                public float testX;
                public float testY;
                public float distance;
                public float featurePointX;
                public float featurePointY;
                public float edgeFeaturePointX;
                public float edgeFeaturePointY;
            }
        }

        // Maps rectangles by inflating them by the farthest offset at which the shader
        // samples its input, which depends on the cell size.
        private sealed class StainedGlassShaderTransform : RefTrackedObject, IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public StainedGlassShaderTransform(in StainedGlassShader shader)
            {
                // For example, cellSize 20 gives ceil(28.28) + 2 = 31 pixels.
                maxSampleOffset = (int)Ceiling(shader.cellSize * 1.4142135623730951) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // The effect has exactly one input, so any other count is rejected.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

                this.MapInvalidRect(0, inputRects[0], out outputRect);
                // No part of the output is reported as opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

                // Inflation is symmetric, so the input needed for an output rectangle uses the
                // same mapping as invalidation.
                this.MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // The inflation is done in 64-bit so rectangles near the 32-bit limits cannot
                // overflow. Intersecting with the logically infinite rectangle brings the result
                // back into range before the cast.
                var inflated = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflated, RectInt32.LogicallyInfinite);
            }
        }
    }
}
