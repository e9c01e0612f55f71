/*
 * Rebuilds, on every prepare-for-render call, the transform graph that turns the input image into
 * a mosaic. The input goes through an alpha conversion, an optional move into a linear colour
 * context and a border node. In Average mode it then passes through groups of directional blur
 * passes. A per-shape pixel shader draws the tiles, and the result is converted back to the input
 * colour space and the chosen alpha mode. Property values are clamped and packed into one
 * ShaderConstants value that every shape shader receives. Fields cache state between calls: colour
 * contexts, the linear grout colour, lazily built shader nodes, uploaded packed-cell data and
 * growable lists of scale-up and unpremultiply nodes.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private sealed partial class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Reads and clamps every property, refreshes the cached colour data, picks blur kernels
        /// and a shader for the tile shape, then clears and rewires the whole transform graph
        /// before handing off to the base class. Because the graph is rebuilt from scratch each
        /// time, any node that is not re-added here drops out of rendering.
        /// </summary>
        protected override unsafe void OnPrepareForRender(ChangeType changeType)
        {
            PdnMosaicTileShape tileShape = this.Properties.TileShape!.GetValue();
            // Clamping keeps the shader math in a fixed range: a tile size of 1 becomes 4 and 500
            // becomes 200, while grout width and position jitter are limited to half a tile.
            float tileSize = float.Clamp(this.Properties.TileSize!.GetValue(), 4, 200);
            float groutWidth = float.Clamp(this.Properties.GroutWidth!.GetValue(), 0, 0.5f);
            ColorRgb96Float groutColor = this.Properties.GroutColor!.GetValue();
            float bevelDepth = float.Clamp(this.Properties.BevelDepth!.GetValue(), 0, 1);
            float lightAngle = this.Properties.LightAngle!.GetValue();
            float lightnessJitter = float.Clamp(this.Properties.LightnessJitter!.GetValue(), 0, 1);
            float positionJitter = float.Clamp(this.Properties.PositionJitter!.GetValue(), 0, 0.5f);
            uint seed = this.Properties.Seed!.GetValue();
            Point2Float center = this.Properties.Center!.GetValue();
            PdnMosaicTileColorMode tileColorMode = this.Properties.TileColorMode!.GetValue();
            PdnMosaicAlphaMode alphaMode = this.Properties.AlphaMode!.GetValue();

            // Input and output alpha modes are chosen together from the same property. Straight
            // pairs with Straight, and any other mode unpremultiplies here and premultiplies again
            // at the end.
            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == PdnMosaicAlphaMode.Straight
                ? ConvertAlphaMode.Straight
                : ConvertAlphaMode.UnPremultiply);

            // The local reference is disposed when the method returns, so anything kept past this
            // call must take its own reference, as the field assignment below does.
            using var inputColorContext = this.Properties.InputColorContext.GetValue();
            // The linearized context and the cached grout colour are rebuilt only when the input
            // colour context actually changes, which avoids recreating colour contexts on every
            // property edit.
            if (!DeviceColorContextExtensions.IsDefinitelyEqualTo(inputColorContext, this.inputColorContext))
            {
                // A null input context leaves the linear context null too; later code treats null
                // as 'no colour management' and wires the graph without the conversion nodes.
                var inputColorContextLinear = inputColorContext is null
                    ? null
                    : this.EffectContext.CreateLinearizedColorContextOrScRgb(inputColorContext);

                // CreateRef gives the field its own reference, separate from the local that
                // `using` disposes.
                this.inputColorContext = this.inputColorContext.ReplaceRef(inputColorContext?.CreateRef());
                this.inputColorContextLinear = this.inputColorContextLinear.ReplaceRef(inputColorContextLinear);
                // Clearing the cached source grout colour forces the block below to reconvert it
                // into the new linear space, even when the grout colour itself is unchanged.
                this.groutColorSource = null;
            }

            // The grout colour is converted only when it differs from the last converted value, so
            // repeated renders with the same colour skip the colour-context work.
            if (this.groutColorSource != groutColor)
            {
                ColorRgb96Float groutColorLinear = groutColor;
                // Without an input colour context the grout colour is passed to the shader
                // unchanged; otherwise it is read as a colour in the input space and re-expressed
                // in the linear space that the shader works in.
                if (this.inputColorContext is not null)
                {
                    using var inputColorContextManaged = this.inputColorContext.ToColorContext();
                    ColorRgba128Float groutColorInputSpace = groutColor;
                    ManagedColor groutColorInputSpaceManaged = ManagedColor.Create(groutColorInputSpace, inputColorContextManaged);
                    ColorRgba128Float groutColorlinearSpace = groutColorInputSpaceManaged.Get(this.inputColorContextLinear);
                    groutColorLinear = groutColorlinearSpace.Rgb;
                }

                this.groutColorSource = groutColor;
                this.groutColorLinear = groutColorLinear;
            }

            using PooledNativeList<int> blurPassSigmas = PooledNativeList<int>.Get();
            // The blur chain exists only for Average colour mode. In any other mode blurPassSigmas
            // stays empty, and the shader reads the bordered image directly on every input.
            if (tileColorMode == PdnMosaicTileColorMode.Average)
            {
                const double InvSqrt2 = 0.7071067811865476;
                const double Sqrt3Over2 = 0.8660254037844386;

                double sigma = tileSize * 0.5;
                // The prefilter scale grows in whole steps of 32 pixels of tile size. A tile size
                // of 20 gives (int)0.625 = 0, raised to 1 (no scaling), while 100 gives (int)3.125
                // = 3.
                blurPrefilterScale = Math.Max(1, (int)(tileSize / 32.0f));

                // Each entry added to blurPassSigmas is the number of consecutive blur passes in
                // one group, and each group feeds one shader input. Kernel indices here run 0
                // upward with no gaps. The wiring loop takes blurPasses in that same running
                // order, so the kernel count for a shape must equal the sum of its entries. For
                // example, SnubSquare sets seven kernels for groups of 2, 2 and 3.
                switch (tileShape)
                {
                    case PdnMosaicTileShape.Rhombus:
                        // The two diagonal directions are unit vectors at plus and minus 45
                        // degrees, which matches the rhombus orientation.
                        SetLineKernel(0, new Vector2Double(InvSqrt2, InvSqrt2), sigma);
                        SetLineKernel(1, new Vector2Double(InvSqrt2, -InvSqrt2), sigma);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.Hexagon:
                        double hexagonSigma = tileSize / 3.4641016151377544;
                        SetLineKernel(0, Vector2Double.UnitY, hexagonSigma);
                        SetLineKernel(1, new Vector2Double(Sqrt3Over2, 0.5), hexagonSigma);
                        SetLineKernel(2, new Vector2Double(-Sqrt3Over2, 0.5), hexagonSigma);
                        blurPassSigmas.Add(3);
                        break;

                    case PdnMosaicTileShape.Triangle:
                        double triangleSigma = tileSize / 6.0;
                        SetLineKernel(0, Vector2Double.UnitX, triangleSigma);
                        SetLineKernel(1, new Vector2Double(0.5, Sqrt3Over2), triangleSigma);
                        SetLineKernel(2, new Vector2Double(-0.5, Sqrt3Over2), triangleSigma);
                        blurPassSigmas.Add(3);
                        break;

                    // Brick blurs with sigma equal to the full tile size along X and half of it
                    // along Y, so the average spreads further horizontally than vertically. With
                    // tileSize 40 that is 40 by 20.
                    case PdnMosaicTileShape.Brick:
                        SetLineKernel(0, Vector2Double.UnitX, tileSize);
                        SetLineKernel(1, Vector2Double.UnitY, sigma);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.OctagonSquare:
                    case PdnMosaicTileShape.Polar:
                    case PdnMosaicTileShape.Cobblestone:
                        double octagonSigma = tileSize / 4.82842712474619;
                        SetLineKernel(0, Vector2Double.UnitX, octagonSigma);
                        SetLineKernel(1, Vector2Double.UnitY, octagonSigma);
                        SetLineKernel(2, new Vector2Double(InvSqrt2, InvSqrt2), octagonSigma);
                        SetLineKernel(3, new Vector2Double(InvSqrt2, -InvSqrt2), octagonSigma);
                        blurPassSigmas.Add(4);
                        break;

                    // Herringbone and Basketweave use two groups with swapped orientations: group
                    // one is long in X and short in Y, and group two is short in X and long in Y.
                    // Each group feeds its own shader input.
                    case PdnMosaicTileShape.Herringbone:
                    case PdnMosaicTileShape.Basketweave:
                        SetLineKernel(0, Vector2Double.UnitX, tileSize);
                        SetLineKernel(1, Vector2Double.UnitY, sigma);
                        SetLineKernel(2, Vector2Double.UnitX, sigma);
                        SetLineKernel(3, Vector2Double.UnitY, tileSize);
                        blurPassSigmas.Add(2);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.Pythagorean:
                        // Pythagorean also uses two groups. Group one blurs with half the tile
                        // size, and group two uses a quarter of it (10 for a 40-pixel tile),
                        // giving the shader two averages at different scales.
                        SetLineKernel(0, Vector2Double.UnitX, sigma);
                        SetLineKernel(1, Vector2Double.UnitY, sigma);
                        SetLineKernel(2, Vector2Double.UnitX, tileSize / 4.0);
                        SetLineKernel(3, Vector2Double.UnitY, tileSize / 4.0);
                        blurPassSigmas.Add(2);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.Rhombille:
                        double rhombilleSigma = tileSize / 3.4641016151377544;
                        // Rhombille builds three groups of two passes each, pairing kernels 0 and
                        // 1, 2 and 3, then 4 and 5. Each pair goes to its own shader input.
                        SetLineKernel(0, Vector2Double.UnitY, rhombilleSigma);
                        SetLineKernel(1, new Vector2Double(-Sqrt3Over2, -0.5), rhombilleSigma);
                        SetLineKernel(2, new Vector2Double(-Sqrt3Over2, -0.5), rhombilleSigma);
                        SetLineKernel(3, new Vector2Double(Sqrt3Over2, -0.5), rhombilleSigma);
                        SetLineKernel(4, new Vector2Double(Sqrt3Over2, -0.5), rhombilleSigma);
                        SetLineKernel(5, Vector2Double.UnitY, rhombilleSigma);
                        blurPassSigmas.Add(2);
                        blurPassSigmas.Add(2);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.Cairo:
                        SetLineKernel(0, Vector2Double.UnitX, tileSize * 0.24f);
                        SetLineKernel(1, Vector2Double.UnitY, tileSize * 0.24f);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.SnubSquare:
                        // SnubSquare feeds three shader inputs. The first two groups use rotated
                        // direction pairs with half-tile sigma, and the third uses three
                        // directions 60 degrees apart with a smaller sigma.
                        SetLineKernel(0, new Vector2Double(0.5, Sqrt3Over2), sigma);
                        SetLineKernel(1, new Vector2Double(-Sqrt3Over2, 0.5), sigma);
                        SetLineKernel(2, new Vector2Double(Sqrt3Over2, 0.5), sigma);
                        SetLineKernel(3, new Vector2Double(-0.5, Sqrt3Over2), sigma);
                        double snubTriangleSigma = tileSize / 6.928203230275509;
                        SetLineKernel(4, Vector2Double.UnitX, snubTriangleSigma);
                        SetLineKernel(5, new Vector2Double(0.5, Sqrt3Over2), snubTriangleSigma);
                        SetLineKernel(6, new Vector2Double(-0.5, Sqrt3Over2), snubTriangleSigma);
                        blurPassSigmas.Add(2);
                        blurPassSigmas.Add(2);
                        blurPassSigmas.Add(3);
                        break;

                    case PdnMosaicTileShape.FishScale:
                        SetLineKernel(0, Vector2Double.UnitX, sigma);
                        SetLineKernel(1, Vector2Double.UnitY, tileSize * 0.47727272f / 2.0);
                        blurPassSigmas.Add(2);
                        break;

                    case PdnMosaicTileShape.Penrose:
                        SetLineKernel(0, Vector2Double.UnitX, tileSize * 0.2078134659526652);
                        SetLineKernel(1, Vector2Double.UnitY, tileSize * 0.2078134659526652);
                        blurPassSigmas.Add(2);
                        break;

                    // Shapes not matched above, including Square and any unknown enum value, get a
                    // plain separable X/Y blur with sigma of half the tile size.
                    case PdnMosaicTileShape.Square:
                    default:
                        SetLineKernel(0, Vector2Double.UnitX, sigma);
                        SetLineKernel(1, Vector2Double.UnitY, sigma);
                        blurPassSigmas.Add(2);
                        break;
                }
            }

            // Grout half-width is measured in pixels, with a one-pixel band centred on it,
            // presumably for the edge transition. With groutWidth 0.1 and tileSize 40, halfWidth
            // is 2, start is 1.5 and end is 2.5. With zero grout, start clamps to 0 and end is
            // 0.5.
            float halfWidth = (groutWidth * tileSize) * 0.5f;
            float halfWidthStart = float.Max(halfWidth - 0.5f, 0);
            float halfWidthEnd = halfWidth + 0.5f;

            // The bevel ramp begins at the grout edge and reaches a fixed fraction of the tile
            // further in. Its third point is passed to the shader precomputed, so the shader does
            // not divide per pixel.
            float bevelRampEnd = halfWidth + tileSize * bevelRampFraction;
            float bevelRampThird = bevelRampEnd * (1.0f / 3.0f);

            // The angle is in degrees. The light direction's X and Y are the cosine and negated
            // sine scaled by lightElevationCos, with Z fixed at 0.5. An angle of 0 gives
            // (lightElevationCos, 0, 0.5), and 90 gives (0, -lightElevationCos, 0.5).
            float lightAngleRadians = lightAngle * (MathF.PI / 180.0f);
            Float3 light = new Float3(
                MathF.Cos(lightAngleRadians) * lightElevationCos,
                -MathF.Sin(lightAngleRadians) * lightElevationCos,
                0.5f);

            // Every shape shader gets the same constants. The reciprocal tile size is precomputed,
            // position jitter is turned from a tile fraction into pixels (0.5 of a 40-pixel tile
            // is 20), and lightness jitter is scaled by maxLightnessVariation.
            ShaderConstants shaderConstants = new(
                new Float3(this.groutColorLinear.R, this.groutColorLinear.G, this.groutColorLinear.B),
                light,
                tileSize,
                1.0f / tileSize,
                new Float2(center.X, center.Y),
                halfWidth,
                halfWidthStart,
                halfWidthEnd,
                bevelRampEnd,
                bevelRampThird,
                bevelDepth,
                positionJitter * tileSize,
                lightnessJitter * maxLightnessVariation,
                seed);

            // Each shape's shader node is created on first use through ??= and kept for later
            // calls. Only its constants are replaced each time, so switching shapes back and forth
            // does not rebuild shaders.
            IEffectTransform input;
            switch (tileShape)
            {
                case PdnMosaicTileShape.Rhombus:
                    input = this.mosaicRhombus ??= new EffectTransform<PixelShaderEffect<MosaicRhombusShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicRhombus.Effect.Properties.Constants.SetValue(new MosaicRhombusShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Triangle:
                    input = this.mosaicTriangle ??= new EffectTransform<PixelShaderEffect<MosaicTriangleShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicTriangle.Effect.Properties.Constants.SetValue(new MosaicTriangleShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Brick:
                    input = this.mosaicBrick ??= new EffectTransform<PixelShaderEffect<MosaicBrickShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicBrick.Effect.Properties.Constants.SetValue(new MosaicBrickShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.OctagonSquare:
                    input = this.mosaicOctagonSquare ??= new EffectTransform<PixelShaderEffect<MosaicOctagonSquareShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicOctagonSquare.Effect.Properties.Constants.SetValue(new MosaicOctagonSquareShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Basketweave:
                    input = this.mosaicBasketweave ??= new EffectTransform<PixelShaderEffect<MosaicBasketweaveShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicBasketweave.Effect.Properties.Constants.SetValue(new MosaicBasketweaveShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Pythagorean:
                    input = this.mosaicPythagorean ??= new EffectTransform<PixelShaderEffect<MosaicPythagoreanShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicPythagorean.Effect.Properties.Constants.SetValue(new MosaicPythagoreanShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Rhombille:
                    input = this.mosaicRhombille ??= new EffectTransform<PixelShaderEffect<MosaicRhombilleShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicRhombille.Effect.Properties.Constants.SetValue(new MosaicRhombilleShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Cairo:
                    input = this.mosaicCairo ??= new EffectTransform<PixelShaderEffect<MosaicCairoShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicCairo.Effect.Properties.Constants.SetValue(new MosaicCairoShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.SnubSquare:
                    input = this.mosaicSnubSquare ??= new EffectTransform<PixelShaderEffect<MosaicSnubSquareShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicSnubSquare.Effect.Properties.Constants.SetValue(new MosaicSnubSquareShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Polar:
                    input = this.mosaicPolar ??= new EffectTransform<PixelShaderEffect<MosaicPolarShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicPolar.Effect.Properties.Constants.SetValue(new MosaicPolarShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.FishScale:
                    input = this.mosaicFishScale ??= new EffectTransform<PixelShaderEffect<MosaicFishScaleShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicFishScale.Effect.Properties.Constants.SetValue(new MosaicFishScaleShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Cobblestone:
                    input = this.mosaicCobblestone ??= new EffectTransform<PixelShaderEffect<MosaicCobblestoneShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicCobblestone.Effect.Properties.Constants.SetValue(new MosaicCobblestoneShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Penrose:
                    input = this.mosaicPenrose ??= new EffectTransform<PixelShaderEffect<MosaicPenroseShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    // A generator seeded with the user seed produces four values, each a 32-bit
                    // draw divided by 2^32. The draw order fixes which value becomes translation,
                    // rotation or flip, so reordering these lines changes the pattern for every
                    // saved seed.
                    Pcg32Random penroseRng = new(seed);
                    float penroseTransX = penroseRng.Next() / 4294967296.0f;
                    float penroseTransY = penroseRng.Next() / 4294967296.0f;
                    float penroseRotation = penroseRng.Next() / 4294967296.0f;
                    float penroseFlip = penroseRng.Next() / 4294967296.0f;
                    float penroseSum = penroseTransX + penroseTransY + penroseRotation + penroseFlip;
                    // The remainder is the distance from the sum up to the next whole number. A
                    // sum of 2.3 gives 0.7, and a sum that is already a whole number gives 0.
                    float penroseRemainder = MathF.Ceiling(penroseSum) - penroseSum;
                    this.mosaicPenrose.Effect.Properties.Constants.SetValue(new MosaicPenroseShader(
                        shaderConstants, penroseTransX, penroseTransY, penroseRotation, penroseFlip, penroseRemainder));
                    break;

                case PdnMosaicTileShape.Tetromino:
                    // The four packed-cell shapes share one shader node and one cell upload, so
                    // packedCellsShape and packedCellsSeed record what was last uploaded. Packing
                    // and upload run again only when the shape or the seed differs. The extra
                    // constants pair a value with its reciprocal.
                    input = this.mosaicPackedCells ??= new EffectTransform<PixelShaderEffect<MosaicPackedCellsShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    if (this.packedCellsShape != PdnMosaicTileShape.Tetromino || this.packedCellsSeed != seed)
                    {
                        using RentedArray<Vector4Float> tetromino = TetrominoPacker.Pack(seed);
                        this.UploadPackedCells(tetromino.Span);
                        this.packedCellsShape = PdnMosaicTileShape.Tetromino;
                        this.packedCellsSeed = seed;
                    }
                    this.mosaicPackedCells.Effect.Properties.Constants.SetValue(new MosaicPackedCellsShader(
                        shaderConstants, 64.0f, 1.0f / 64.0f, 2.5f));
                    break;

                case PdnMosaicTileShape.Pentomino:
                    input = this.mosaicPackedCells ??= new EffectTransform<PixelShaderEffect<MosaicPackedCellsShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    if (this.packedCellsShape != PdnMosaicTileShape.Pentomino || this.packedCellsSeed != seed)
                    {
                        using RentedArray<Vector4Float> pentomino = PentominoPacker.Pack(seed);
                        this.UploadPackedCells(pentomino.Span);
                        this.packedCellsShape = PdnMosaicTileShape.Pentomino;
                        this.packedCellsSeed = seed;
                    }
                    this.mosaicPackedCells.Effect.Properties.Constants.SetValue(new MosaicPackedCellsShader(
                        shaderConstants, 60.0f, 1.0f / 60.0f, 2.5f));
                    break;

                case PdnMosaicTileShape.Ashlar:
                    input = this.mosaicPackedCells ??= new EffectTransform<PixelShaderEffect<MosaicPackedCellsShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    if (this.packedCellsShape != PdnMosaicTileShape.Ashlar || this.packedCellsSeed != seed)
                    {
                        using RentedArray<Vector4Float> ashlar = AshlarPacker.Pack(seed);
                        this.UploadPackedCells(ashlar.Span);
                        this.packedCellsShape = PdnMosaicTileShape.Ashlar;
                        this.packedCellsSeed = seed;
                    }
                    this.mosaicPackedCells.Effect.Properties.Constants.SetValue(new MosaicPackedCellsShader(
                        shaderConstants, 32.0f, 1.0f / 32.0f, 1.5f));
                    break;

                case PdnMosaicTileShape.Mondrian:
                    input = this.mosaicPackedCells ??= new EffectTransform<PixelShaderEffect<MosaicPackedCellsShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    if (this.packedCellsShape != PdnMosaicTileShape.Mondrian || this.packedCellsSeed != seed)
                    {
                        using RentedArray<Vector4Float> mondrian = MondrianPacker.Pack(seed);
                        this.UploadPackedCells(mondrian.Span);
                        this.packedCellsShape = PdnMosaicTileShape.Mondrian;
                        this.packedCellsSeed = seed;
                    }
                    this.mosaicPackedCells.Effect.Properties.Constants.SetValue(new MosaicPackedCellsShader(
                        shaderConstants, 32.0f, 1.0f / 32.0f, 3.5f));
                    break;

                case PdnMosaicTileShape.Versailles:
                    input = this.mosaicPackedCells ??= new EffectTransform<PixelShaderEffect<MosaicPackedCellsShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    // The Versailles packer takes no seed, so only a shape change triggers a new
                    // upload. The seed is still stored, which makes a later switch to a seeded
                    // shape compare against current values.
                    if (this.packedCellsShape != PdnMosaicTileShape.Versailles)
                    {
                        using RentedArray<Vector4Float> versailles = VersaillesPacker.Pack();
                        this.UploadPackedCells(versailles.Span);
                        this.packedCellsShape = PdnMosaicTileShape.Versailles;
                        this.packedCellsSeed = seed;
                    }
                    this.mosaicPackedCells.Effect.Properties.Constants.SetValue(new MosaicPackedCellsShader(
                        shaderConstants, 6.0f, 1.0f / 6.0f, 1.5f));
                    break;

                case PdnMosaicTileShape.Hexagon:
                    input = this.mosaicHexagon ??= new EffectTransform<PixelShaderEffect<MosaicHexagonShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicHexagon.Effect.Properties.Constants.SetValue(new MosaicHexagonShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Herringbone:
                    input = this.mosaicHerringbone ??= new EffectTransform<PixelShaderEffect<MosaicHerringboneShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicHerringbone.Effect.Properties.Constants.SetValue(new MosaicHerringboneShader(shaderConstants));
                    break;

                case PdnMosaicTileShape.Square:
                default:
                    input = this.mosaicSquare ??= new EffectTransform<PixelShaderEffect<MosaicSquareShader>>(new(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                    this.mosaicSquare.Effect.Properties.Constants.SetValue(new MosaicSquareShader(shaderConstants));
                    break;
            }

            // This is the counterpart of the input conversion at the top: straight mode stays
            // straight, and any other mode premultiplies the shader output again.
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == PdnMosaicAlphaMode.Straight
                ? ConvertAlphaMode.Straight
                : ConvertAlphaMode.Premultiply);

            // Both colour-conversion nodes get their contexts every call, even when they stay out
            // of the graph. toLinear maps input to linear and toInputSpace maps back, so the
            // shader always runs in the linear space.
            this.toLinear!.Effect.Properties.SourceColorContext.SetValue(ref this.inputColorContext);
            this.toLinear.Effect.Properties.DestinationColorContext.SetValue(ref this.inputColorContextLinear);

            this.toInputSpace!.Effect.Properties.SourceColorContext.SetValue(ref this.inputColorContextLinear);
            this.toInputSpace.Effect.Properties.DestinationColorContext.SetValue(ref this.inputColorContext);

            // The graph is emptied and rebuilt every call, so only the nodes added below take part
            // in rendering, and nodes kept in fields from earlier shapes are simply left out.
            this.TransformGraph.Clear();

            this.TransformGraph.AddNode(this.convertInputAlpha!);
            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha!, 0);

            this.TransformGraph.AddNode(this.border!);

            // With no colour context there is nothing to linearize, so the alpha-converted input
            // goes straight to the border node.
            if (this.inputColorContext is null)
            {
                this.TransformGraph.ConnectNode(this.convertInputAlpha!, this.border!, 0);
            }
            else
            {
                this.TransformGraph.AddNode(this.toLinear!);
                this.TransformGraph.ConnectNode(this.convertInputAlpha!, this.toLinear!, 0);
                this.TransformGraph.ConnectNode(this.toLinear!, this.border!, 0);
            }

            this.TransformGraph.AddNode(input);

            // With no blur groups, the bordered image is connected to every input the chosen
            // shader declares, so shaders with several inputs still get each one filled.
            if (blurPassSigmas.Count == 0)
            {
                for (int i = 0; i < input.Transform.InputCount; ++i)
                {
                    this.TransformGraph.ConnectNode(border!, input, i);
                }
            }
            else
            {
                // Insert a premultiply node between `border` and the blur pipeline so the
                // blur passes operate on premultiplied colour.
                this.TransformGraph.AddNode(this.blurPremultiply!);
                this.TransformGraph.ConnectNode(this.border!, this.blurPremultiply!, 0);

                // upstream is the shared start of every blur group: the premultiplied image, or
                // its downscaled copy when a prefilter scale applies. Each group branches from it
                // independently rather than chaining after the previous group.
                IEffectTransform upstream = this.blurPremultiply!;

                if (blurPrefilterScale > 1)
                {
                    // Pre-filter scale: downsample 1/N before the cell-average blur (so the large-σ
                    // passes run on a smaller buffer) and scale back up after each group of passes.
                    double invScale = 1.0 / blurPrefilterScale;
                    // Scaling about the effect centre, and scaling back up later about the same
                    // point with the inverse factor, keeps the blurred image aligned with the tile
                    // grid. With a factor of 3, the blur runs on a third-size buffer.
                    this.blurScaleDown!.Effect.Properties.TransformMatrix.SetValue(
                        Matrix3x2Double.ScalingAt(invScale, invScale, center));
                    this.TransformGraph.AddNode(this.blurScaleDown!);
                    this.TransformGraph.ConnectNode(this.blurPremultiply!, this.blurScaleDown!, 0);
                    upstream = this.blurScaleDown!;
                }

                int pass = 0;

                // counter indexes the group, and through it the shader input and the per-group
                // scale-up and unpremultiply nodes. pass keeps counting across groups so it
                // follows the kernel indices set earlier.
                for (int counter = 0; counter < blurPassSigmas.Count; ++counter)
                {
                    IEffectTransform blurInput = upstream;
                    for (int i = 0; i < blurPassSigmas[counter]; ++i)
                    {
                        // blurPasses must hold at least as many entries as the largest pass total
                        // for any shape, which is seven for SnubSquare.
                        EffectTransform<SampledKernelBlurEffect> blurPass = this.blurPasses![pass];
                        this.TransformGraph.AddNode(blurPass);
                        this.TransformGraph.ConnectNode(blurInput, blurPass, 0);
                        blurInput = blurPass;
                        ++pass;
                    }

                    if (blurPrefilterScale > 1)
                    {
                        EffectTransform<AffineTransform2DEffect2> blurScaleUp;
                        // The scale-up and unpremultiply lists grow on demand and never shrink, so
                        // they keep one node per group index across calls. Looping until Count
                        // exceeds counter ensures the entry at counter exists before it is read.
                        while (this.blurScaleUps.Count <= counter)
                        {
                            blurScaleUp = new(new AffineTransform2DEffect2(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                            blurScaleUp.Effect.Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode2.Linear);
                            blurScaleUp.Effect.Properties.BorderMode.SetValue(BorderMode.Hard);
                            this.blurScaleUps.Add(blurScaleUp);
                        }

                        blurScaleUp = this.blurScaleUps[counter];
                        // The scale-up is set on every use because blurPrefilterScale and the
                        // centre can change between calls while the node is reused.
                        blurScaleUp.Effect.Properties.TransformMatrix.SetValue(
                            Matrix3x2Double.ScalingAt(blurPrefilterScale, blurPrefilterScale, center));
                        this.TransformGraph.AddNode(blurScaleUp);
                        this.TransformGraph.ConnectNode(blurInput, blurScaleUp, 0);
                        blurInput = blurScaleUp;
                    }

                    // Unpremultiplying at the end of each group returns the blurred colour to the
                    // same alpha form that the unblurred path delivers, since the shader reads its
                    // inputs after the input alpha conversion.
                    while (this.blurUnPremultiplies.Count <= counter)
                    {
                        EffectTransform<ConvertAlphaEffect> newUnPremultiply = new(new ConvertAlphaEffect(this.EffectContext), enableDefaultBufferPrecisionFixup: true);
                        newUnPremultiply.Effect.Properties.Mode.SetValue(ConvertAlphaMode.UnPremultiply);
                        this.blurUnPremultiplies.Add(newUnPremultiply);
                    }

                    EffectTransform<ConvertAlphaEffect> blurUnPremultiply = this.blurUnPremultiplies[counter];

                    this.TransformGraph.AddNode(blurUnPremultiply);
                    this.TransformGraph.ConnectNode(blurInput, blurUnPremultiply, 0);
                    // Group number counter lands on shader input counter. For Herringbone, the
                    // X-long average goes to input 0 and the Y-long average to input 1.
                    this.TransformGraph.ConnectNode(blurUnPremultiply, input, counter);
                }
            }

            this.TransformGraph.AddNode(this.convertOutputAlpha!);

            // This mirrors the input side: without a colour context the shader output goes
            // straight to the final alpha conversion, and with one it first returns from linear to
            // the input colour space.
            if (this.inputColorContext is null)
            {
                this.TransformGraph.ConnectNode(input, this.convertOutputAlpha!, 0);
            }
            else
            {
                this.TransformGraph.AddNode(this.toInputSpace!);
                this.TransformGraph.ConnectNode(input, this.toInputSpace!, 0);
                this.TransformGraph.ConnectNode(this.toInputSpace!, this.convertOutputAlpha!, 0);
            }

            // convertOutputAlpha is the graph output in every branch, so the alpha mode is applied
            // last. The base call runs only after the graph is complete.
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha!);

            base.OnPrepareForRender(changeType);
        }
    }
}
