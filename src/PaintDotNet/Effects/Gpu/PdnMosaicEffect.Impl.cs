/*
 * Declares the property specs of a GPU mosaic effect, plus the setup and teardown of its
 * implementation object. OnInitialize first writes a starting value for each property. It then
 * builds the fixed stages (alpha conversion, color management, border, blur downscale) and three
 * empty pooled lists for the blur stages, and sets their unchanging settings before calling the
 * base. Dispose releases the same stages, with each list's entries freed before the list itself,
 * then the shader transforms and both color contexts, and calls the base last.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using static PaintDotNet.DisposableUtil;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
{
    #region Properties

    public sealed partial class Props : CustomEffectProperties
    {
        /// <summary>
        /// Each spec carries the property's default. The three-argument float specs also carry a
        /// lower and an upper bound; for example, tileSizeSpec starts at 24 within 4 to 200.
        /// </summary>
        private static readonly EffectPropertyValueSpec tileShapeSpec = new(PdnMosaicTileShape.Square);
        private static readonly EffectPropertyValueSpec tileSizeSpec = new(24f, 4f, 200f);
        private static readonly EffectPropertyValueSpec groutWidthSpec = new(0.04f, 0f, 0.5f);
        private static readonly EffectPropertyValueSpec groutColorSpec = new(new ColorRgb96Float(0.5f, 0.5f, 0.5f));
        private static readonly EffectPropertyValueSpec bevelDepthSpec = new(0.2f, 0f, 1f);
        /// <summary>
        /// The light angle spans a full turn, 0 to 360, and defaults to 135.
        /// </summary>
        private static readonly EffectPropertyValueSpec lightAngleSpec = new(135f, 0f, 360f);
        private static readonly EffectPropertyValueSpec lightnessJitterSpec = new(0.15f, 0f, 1f);
        private static readonly EffectPropertyValueSpec positionJitterSpec = new(0.1f, 0f, 0.5f);
        private static readonly EffectPropertyValueSpec tileColorModeSpec = new(PdnMosaicTileColorMode.Average);
        /// <summary>
        /// Center uses the boxed zero point, so this spec's default is the origin (0, 0).
        /// </summary>
        private static readonly EffectPropertyValueSpec centerSpec = new(Point2Float.BoxedZero);
        private static readonly EffectPropertyValueSpec seedSpec = new(0u);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnMosaicAlphaMode.Premultiplied);
    }

    #endregion

    #region Implementation

    private sealed partial class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// 0.5 and 0.8660254 are the sine and cosine of 30 degrees. Their squares sum to 1 (0.25 +
        /// 0.75), so the two form a unit pair.
        /// </summary>
        private const float lightElevationSin = 0.5f;
        private const float lightElevationCos = 0.8660254f;
        /// <summary>
        /// OnInitialize also uses this constant as the starting BevelDepth, where its 0.2 equals
        /// bevelDepthSpec's default.
        /// </summary>
        private const float bevelRampFraction = 0.2f;
        private const float maxLightnessVariation = 0.35f;

        /// <summary>
        /// Fields marked null! hold no object until something assigns them. The null! only silences
        /// the nullable warning, so none of them may be read before assignment.
        /// </summary>
        private EffectTransform<ConvertAlphaEffect> convertInputAlpha = null!;
        private EffectTransform<ColorManagementEffect> toLinear = null!;
        private EffectTransform<BorderEffect2> border = null!;
        private EffectTransform<ConvertAlphaEffect> blurPremultiply = null!;
        private EffectTransform<AffineTransform2DEffect2> blurScaleDown = null!;
        /// <summary>
        /// The per-pass blur stages live in pooled lists. Dispose therefore releases the transforms
        /// inside each list separately from the list itself.
        /// </summary>
        private PooledArrayList<EffectTransform<SampledKernelBlurEffect>> blurPasses = null!;
        private PooledArrayList<EffectTransform<AffineTransform2DEffect2>> blurScaleUps = null!;
        private PooledArrayList<EffectTransform<ConvertAlphaEffect>> blurUnPremultiplies = null!;
        private EffectTransform<PixelShaderEffect<MosaicSquareShader>> mosaicSquare = null!;
        private EffectTransform<PixelShaderEffect<MosaicHexagonShader>> mosaicHexagon = null!;
        private EffectTransform<PixelShaderEffect<MosaicHerringboneShader>> mosaicHerringbone = null!;
        private EffectTransform<PixelShaderEffect<MosaicRhombusShader>> mosaicRhombus = null!;
        private EffectTransform<PixelShaderEffect<MosaicTriangleShader>> mosaicTriangle = null!;
        private EffectTransform<PixelShaderEffect<MosaicBrickShader>> mosaicBrick = null!;
        private EffectTransform<PixelShaderEffect<MosaicOctagonSquareShader>> mosaicOctagonSquare = null!;
        private EffectTransform<PixelShaderEffect<MosaicBasketweaveShader>> mosaicBasketweave = null!;
        private EffectTransform<PixelShaderEffect<MosaicPythagoreanShader>> mosaicPythagorean = null!;
        private EffectTransform<PixelShaderEffect<MosaicRhombilleShader>> mosaicRhombille = null!;
        private EffectTransform<PixelShaderEffect<MosaicCairoShader>> mosaicCairo = null!;
        private EffectTransform<PixelShaderEffect<MosaicSnubSquareShader>> mosaicSnubSquare = null!;
        private EffectTransform<PixelShaderEffect<MosaicPolarShader>> mosaicPolar = null!;
        private EffectTransform<PixelShaderEffect<MosaicFishScaleShader>> mosaicFishScale = null!;
        private EffectTransform<PixelShaderEffect<MosaicCobblestoneShader>> mosaicCobblestone = null!;
        private EffectTransform<PixelShaderEffect<MosaicPenroseShader>> mosaicPenrose = null!;
        private EffectTransform<PixelShaderEffect<MosaicPackedCellsShader>> mosaicPackedCells = null!;
        private PdnMosaicTileShape? packedCellsShape;
        private uint packedCellsSeed;
        private EffectTransform<ColorManagementEffect> toInputSpace = null!;
        private EffectTransform<ConvertAlphaEffect> convertOutputAlpha = null!;
        private IDeviceColorContext? inputColorContext;
        private IDeviceColorContext? inputColorContextLinear;
        private int blurPrefilterScale = 1;
        private ColorRgb96Float? groutColorSource;
        private ColorRgb96Float groutColorLinear;

        protected override void Dispose(bool disposing)
        {
            Free(ref this.convertInputAlpha, disposing);
            Free(ref this.toLinear, disposing);
            Free(ref this.border, disposing);
            Free(ref this.blurPremultiply, disposing);
            Free(ref this.blurScaleDown, disposing);

            // List entries are disposed only on the disposing path, and only when the list exists.
            // A null entry is skipped by the null-conditional call. Entries go first because the
            // list holding them is freed immediately after.
            if (disposing && this.blurPasses is not null)
            {
                for (int i = 0; i < this.blurPasses.Count; i++)
                {
                    this.blurPasses[i]?.Dispose();
                }
            }

            Free(ref this.blurPasses, disposing);

            // The scale-up stages follow the same order as the blur passes: each entry first, then
            // the list.
            if (disposing && this.blurScaleUps is not null)
            {
                for (int i = 0; i < this.blurScaleUps.Count; i++)
                {
                    this.blurScaleUps[i]?.Dispose();
                }
            }

            Free(ref this.blurScaleUps, disposing);

            // The un-premultiply stages follow the same order as well.
            if (disposing && this.blurUnPremultiplies is not null)
            {
                for (int i = 0; i < this.blurUnPremultiplies.Count; i++)
                {
                    this.blurUnPremultiplies[i]?.Dispose();
                }
            }

            Free(ref this.blurUnPremultiplies, disposing);

            // The shader transforms, the output stages and both color contexts are freed next,
            // each with the same disposing flag.
            Free(ref this.mosaicSquare, disposing);
            Free(ref this.mosaicHexagon, disposing);
            Free(ref this.mosaicHerringbone, disposing);
            Free(ref this.mosaicRhombus, disposing);
            Free(ref this.mosaicTriangle, disposing);
            Free(ref this.mosaicBrick, disposing);
            Free(ref this.mosaicOctagonSquare, disposing);
            Free(ref this.mosaicBasketweave, disposing);
            Free(ref this.mosaicPythagorean, disposing);
            Free(ref this.mosaicRhombille, disposing);
            Free(ref this.mosaicCairo, disposing);
            Free(ref this.mosaicSnubSquare, disposing);
            Free(ref this.mosaicPolar, disposing);
            Free(ref this.mosaicFishScale, disposing);
            Free(ref this.mosaicCobblestone, disposing);
            Free(ref this.mosaicPenrose, disposing);
            Free(ref this.mosaicPackedCells, disposing);
            Free(ref this.toInputSpace, disposing);
            Free(ref this.convertOutputAlpha, disposing);
            Free(ref this.inputColorContext, disposing);
            Free(ref this.inputColorContextLinear, disposing);

            // The base class is disposed last, after every resource owned here has been released.
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Every starting value here except InputColorContext matches the default in the
            // corresponding Props spec. BevelDepth gets its 0.2 through bevelRampFraction.
            this.Properties.TileShape.SetValue(PdnMosaicTileShape.Square);
            this.Properties.TileSize.SetValue(24f);
            this.Properties.GroutWidth.SetValue(0.04f);
            this.Properties.GroutColor.SetValue(new ColorRgb96Float(0.5f, 0.5f, 0.5f));
            this.Properties.BevelDepth.SetValue(bevelRampFraction);
            this.Properties.LightAngle.SetValue(135f);
            this.Properties.LightnessJitter.SetValue(0.15f);
            this.Properties.PositionJitter.SetValue(0.1f);
            this.Properties.TileColorMode.SetValue(PdnMosaicTileColorMode.Average);
            this.Properties.Center.SetValue(Point2Float.Zero);
            this.Properties.Seed.SetValue(0u);
            this.Properties.InputColorContext.SetValue(null);
            this.Properties.AlphaMode.SetValue(PdnMosaicAlphaMode.Premultiplied);

            // The stages are created against this effect's EffectContext, and only after all
            // properties have their starting values.
            this.convertInputAlpha = new(new ConvertAlphaEffect(this.EffectContext));
            this.toLinear = new(new ColorManagementEffect(this.EffectContext));
            this.border = new(new BorderEffect2(this.EffectContext));
            this.blurPremultiply = new(new ConvertAlphaEffect(this.EffectContext));
            this.blurScaleDown = new(new AffineTransform2DEffect2(this.EffectContext));
            // The three blur lists come from a pool and start empty, so the Dispose loops do
            // nothing until entries are added.
            this.blurPasses = PooledArrayList<EffectTransform<SampledKernelBlurEffect>>.Get();
            this.blurScaleUps = PooledArrayList<EffectTransform<AffineTransform2DEffect2>>.Get();
            this.blurUnPremultiplies = PooledArrayList<EffectTransform<ConvertAlphaEffect>>.Get();
            this.toInputSpace = new(new ColorManagementEffect(this.EffectContext));
            this.convertOutputAlpha = new(new ConvertAlphaEffect(this.EffectContext));

            // Clamp edge mode repeats the outermost pixels beyond the image bounds rather than
            // treating that area as transparent.
            this.border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);
            // Premultiplying before the blur weights each color by its alpha, so transparent
            // pixels do not tint their neighbors.
            this.blurPremultiply.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Premultiply);
            // The downscale uses high-quality cubic filtering. Hard border mode keeps the edge
            // pixels from blending with transparent black outside the image.
            this.blurScaleDown.Effect.Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode2.HighQualityCubic);
            this.blurScaleDown.Effect.Properties.BorderMode.SetValue(BorderMode.Hard);
            // Both color management stages treat their input as straight (not premultiplied)
            // alpha.
            this.toLinear.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);
            this.toInputSpace.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);

            // Base initialization runs only after every stage above has been created and
            // configured.
            base.OnInitialize();
        }
    }

    #endregion
}
