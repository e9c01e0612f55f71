using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using CommunityToolkit.HighPerformance.Buffers;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Windows;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        /// <summary>
        /// Computes the effect's output pixel by pixel.
        /// </summary>
        internal readonly partial struct MosaicCobblestoneShader
            : IPixelShader<MosaicCobblestoneShader>
        {
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicCobblestoneShader>(effectImpl);
            }
        }

        private sealed class MosaicCobblestoneShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicCobblestoneShaderTransform(in MosaicCobblestoneShader shader)
            {
                // Pixels can be read up to about 1.2 tiles from the output pixel, plus the full
                // jitter. The tiles are cell-based and jittered, plus the sample jitter, plus 2
                // pixels of slack for floor and rounding. With tileSize 20 and jitter 5, that
                // gives Ceiling(29) + 2 = 31.
                maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 1.2 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // The effect has exactly one input, so any other count is rejected.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, inputRects[0], out outputRect);
                // No opaque sub-rect is reported, since grout color blending and tile alpha can
                // make any output pixel transparent.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // The same margin serves both directions. An input pixel can affect any output
                // pixel within maxSampleOffset, and an output pixel can read any input within it.
                // The math is done in 64 bits so that inflating near the Int32 limits cannot
                // overflow before clamping.
                RectInt64 expanded = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);
                // Clamping to the logically infinite rect keeps the result convertible back to
                // RectInt32.
                invalidOutputRect = (RectInt32)RectInt64.Intersect(expanded, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }

        public sealed partial class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return PdnResources.GetString("MosaicEffect.Name");
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Stylize;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Rebuilds the image out of flat tiles of color separated by lines of grout, in the manner of a laid mosaic.";
            }

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// The shape of each tile in the mosaic.
            /// </summary>
            public EffectPropertyAccessor<PdnMosaicTileShape> TileShape
                => CreateEnumPropertyAccessor<PdnMosaicTileShape>(0, tileShapeSpec);

            /// <summary>
            /// The size of a tile, in image pixels.
            /// </summary>
            public EffectPropertyAccessor<float> TileSize
                => CreateFloatPropertyAccessor(1, tileSizeSpec);

            /// <summary>
            /// The width of the grout lines between tiles, in image pixels.
            /// Zero leaves the tiles contiguous.
            /// </summary>
            public EffectPropertyAccessor<float> GroutWidth
                => CreateFloatPropertyAccessor(2, groutWidthSpec);

            /// <summary>
            /// The color of the grout lines.
            /// </summary>
            public EffectPropertyAccessor<ColorRgb96Float> GroutColor
                => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(3, groutColorSpec);

            /// <summary>
            /// How strongly each tile's edges are beveled and shaded.
            /// </summary>
            public EffectPropertyAccessor<float> BevelDepth
                => CreateFloatPropertyAccessor(4, bevelDepthSpec);

            /// <summary>
            /// The direction the bevel's light comes from, in degrees.
            /// </summary>
            public EffectPropertyAccessor<float> LightAngle
                => CreateFloatPropertyAccessor(5, lightAngleSpec);

            /// <summary>
            /// How far each tile's brightness varies, as a fraction up or down from flat.
            /// </summary>
            public EffectPropertyAccessor<float> LightnessJitter
                => CreateFloatPropertyAccessor(6, lightnessJitterSpec);

            /// <summary>
            /// How far each tile's sample position scatters around its own site.
            /// </summary>
            public EffectPropertyAccessor<float> PositionJitter
                => CreateFloatPropertyAccessor(7, positionJitterSpec);

            /// <summary>
            /// How each tile's own flat color is derived from the image underneath it.
            /// </summary>
            public EffectPropertyAccessor<PdnMosaicTileColorMode> TileColorMode
                => CreateEnumPropertyAccessor<PdnMosaicTileColorMode>(8, tileColorModeSpec);

            /// <summary>
            /// The point the tile lattice is centered on.
            /// </summary>
            public EffectPropertyAccessor<Point2Float> Center
                => CreatePoint2FloatAsVector2FloatPropertyAccessor(9, centerSpec);

            /// <summary>
            /// Selects which of the random tilings the pattern is drawn from.
            /// </summary>
            public EffectPropertyAccessor<uint> Seed
                => CreateUInt32PropertyAccessor(10, seedSpec);

            public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext => CreateColorContextPropertyAccessor(11);

            /// <summary>
            /// How the image's alpha channel is treated.
            /// </summary>
            public EffectPropertyAccessor<PdnMosaicAlphaMode> AlphaMode
                => CreateEnumPropertyAccessor<PdnMosaicAlphaMode>(12, alphaModeSpec);
        }
    }
}
