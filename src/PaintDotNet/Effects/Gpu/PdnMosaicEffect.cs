/*
 * Renders a basketweave mosaic with a Direct2D pixel shader. The scene is split into square cells
 * grouped in 2x2 blocks, and each block holds two tiles of 2x1 cells, laid horizontally or
 * vertically by checkerboard parity. Each output pixel finds its tile and seeds a random stream
 * from it, so all pixels of a tile share one jittered sample point and lightness. Horizontal tiles
 * sample input 0 and vertical tiles sample input 1, then the distance to the tile edge drives a
 * grout blend and a lit bevel. A nested packer separately builds a seeded 32 by 32 table of random
 * brick rows.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Mathematics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
  : CustomEffect<PdnMosaicEffect.Props>
{
  public PdnMosaicEffect(IDeviceEffectFactory factory)
    : base(factory)
  {
  }

  /// <summary>
  /// Fills a square table row by row with bricks; for each cell, X holds the step back to its
  /// brick's first cell and Z holds the step to the brick's middle cell.
  /// </summary>
  private static class AshlarPacker
  {
    public const int PeriodCells = 32;

    public const float MaxSampleCells = 1.5f;

    public static RentedArray<Vector4Float> Pack(uint seed)
    {
      var table = new RentedArray<Vector4Float>(PeriodCells * PeriodCells, false);

      var random = new Pcg32Random(seed);

      using var brickLengths = PooledNativeList<int>.Get();

      for (int row = 0; row < PeriodCells; ++row)
      {
        // The pooled list is reused for every row, so it must be emptied before drawing that row's
        // lengths.
        brickLengths.Clear();

        var remaining = PeriodCells;
        while (remaining > 0)
        {
          // Min clips the last brick, so a row's lengths always sum to exactly PeriodCells.
          var length = Math.Min(1 + (int)random.Next(3), remaining);
          brickLengths.Add(length);
          remaining -= length;
        }

        // A random start column shifts where each row's bricks begin; the modulo below wraps
        // bricks that run past the last column back to the front.
        var start = (int)random.Next(PeriodCells);

        for (int i = 0; i < brickLengths.Count; ++i)
        {
          var length = brickLengths[i];
          // Example: length 3 gives blockCenter 1, so offsets 0, 1, 2 store X as 0, -1, -2 and Z
          // as 1, 0, -1.
          var blockCenter = length / 2;

          for (int offset = 0; offset < length; ++offset)
          {
            var column = (start + offset) % PeriodCells;

            table[row * PeriodCells + column] = new Vector4Float(
              -offset,
              0f,
              blockCenter - offset,
              0f);
          }

          start += length;
        }
      }

      // Every entry is written, because each row's bricks cover all PeriodCells columns exactly
      // once.
      return table;
    }
  }

  [D2DInputCount(2)]
  [D2DInputComplex(0)]
  [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
  [D2DInputComplex(1)]
  [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
  [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
  [D2DRequiresScenePosition]
  [D2DGeneratedPixelShaderDescriptor]
  [AutoConstructor]
  internal readonly partial struct MosaicBasketweaveShader
    : IPixelShader<MosaicBasketweaveShader>
  {
    public readonly ShaderConstants constants;

    static IPixelShaderTransformImpl IPixelShader<MosaicBasketweaveShader>.CreateTransform(
      in MosaicBasketweaveShader shader)
    {
      return new MosaicBasketweaveShaderTransform(in shader);
    }

    public Float4 Execute()
    {
      var scenePos = D2D.GetScenePosition().XY;
      var pixel = Hlsl.Floor(scenePos);

      var tile = GetTile(pixel);

      // Seeding from the tile id instead of the pixel makes every pixel in a tile draw the same
      // three values.
      var state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

      float jitterSampleX = HlslRandom.PcgNextFloat(ref state) * 2f - 1f;
      float jitterSampleY = HlslRandom.PcgNextFloat(ref state) * 2f - 1f;

      float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2f - 1f;

      // Floor plus 0.5 lands the jittered point on a pixel center, so point sampling reads one
      // whole source pixel.
      var samplePos = Hlsl.Floor(tile.ZW + new Float2(jitterSampleX, jitterSampleY) * constants.jitterAmount) + 0.5f;

      // Repeats GetTile's parity: even blocks hold horizontal tiles and read input 0, odd blocks
      // read input 1.
      var orientationCell = Hlsl.Floor((pixel - constants.center) * constants.invTileSize);
      var orientationSuper = Hlsl.Floor(orientationCell * 0.5f);
      float orientationChecker = orientationSuper.X + orientationSuper.Y;

      Float4 tileColor;
      if (orientationChecker - 2f * Hlsl.Floor(orientationChecker * 0.5f) < 0.5f)
      {
        tileColor = D2D.SampleInputAtOffset(0, samplePos - scenePos);
      }
      else
      {
        tileColor = D2D.SampleInputAtOffset(1, samplePos - scenePos);
      }

      var edgeDistance = GetEdgeDistance(pixel);

      var groutMask = 0f;
      // With no grout the mask stays 0 and the tile color passes through.
      if (constants.groutHalfWidth > 0f)
      {
        groutMask = 1f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
      }

      var lightness = 1f + lightnessNoise * constants.lightnessJitter;

      var flatRgb = tileColor.RGB * lightness;
      var flatAlpha = tileColor.A;

      var litTile = flatRgb * GetBevelModulation(pixel, edgeDistance);
      // Capping at max(flatRgb, 1) lets the bevel brighten up to white, but never past a flat
      // color that already exceeds 1.
      var litCeiling = Hlsl.Max(flatRgb, new Float3(1f, 1f, 1f));

      var grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);
      return new Float4(grouted, flatAlpha);
    }

    private Float4 GetTile(Float2 point)
    {
      var q = (point - constants.center) * constants.invTileSize;
      var cell = Hlsl.Floor(q);
      var super = Hlsl.Floor(cell * 0.5f);
      var inSuper = cell - super * 2f;

      var checkerRaw = super.X + super.Y;
      // Floor-based parity stays 0 or 1 for negative sums too: -1 gives -1 - 2*(-1) = 1.
      var checker = checkerRaw - 2f * Hlsl.Floor(checkerRaw * 0.5f);

      if (checker < 0.5f)
      {
        var row = inSuper.Y;
        // Example: tileSize 10, center 0, super (0,0) and row 1 give tile (0,1) centered at
        // (10,15), the middle of both cells.
        return new Float4(
          super.X * 2f,
          super.Y * 2f + row,
          (super.X * 2f + 1f) * constants.tileSize + constants.center.X,
          (super.Y * 2f + row + 0.5f) * constants.tileSize + constants.center.Y);
      }
      else
      {
        var column = inSuper.X;
        return new Float4(
          super.X * 2f + column,
          super.Y * 2f + 1f,
          (super.X * 2f + column + 0.5f) * constants.tileSize + constants.center.X,
          (super.Y * 2f + 1f) * constants.tileSize + constants.center.Y);
      }
    }

    /// <summary>
    /// Returns the pixel distance to the nearest side of the pixel's 2x1 tile. Example: tileSize 10
    /// and q (0.3,0.2) in an even block give a short span of 2 and a long span of 0.15*20 = 3, so
    /// the result is 2.
    /// </summary>
    private float GetEdgeDistance(Float2 point)
    {
      var q = (point - constants.center) * constants.invTileSize;
      var cell = Hlsl.Floor(q);
      var super = Hlsl.Floor(cell * 0.5f);

      var checkerRaw = super.X + super.Y;
      var checker = checkerRaw - 2f * Hlsl.Floor(checkerRaw * 0.5f);

      var cellFrac = q - cell;

      float shortSpan;
      float longSpan;
      if (checker < 0.5f)
      {
        // Position along the two-cell length, as a fraction from 0 to 1.
        float longFrac = (q.X - super.X * 2f) * 0.5f;

        shortSpan = Hlsl.Min(cellFrac.Y, 1f - cellFrac.Y) * constants.tileSize;
        longSpan = Hlsl.Min(longFrac, 1f - longFrac) * (2f * constants.tileSize);
      }
      else
      {
        float longFrac = (q.Y - super.Y * 2f) * 0.5f;

        shortSpan = Hlsl.Min(cellFrac.X, 1f - cellFrac.X) * constants.tileSize;
        longSpan = Hlsl.Min(longFrac, 1f - longFrac) * (2f * constants.tileSize);
      }

      return Hlsl.Min(shortSpan, longSpan);
    }

    private float GetBevelModulation(Float2 pixel, float edgeDistance)
    {
      if (constants.bevelDepth <= 0f)
      {
        return 1f;
      }

      // Beyond bevelRamp+1 from the edge, the neighbours one pixel away also lie past the ramp, so
      // they share the same height and the surface is flat.
      if (edgeDistance > constants.bevelRamp + 1f)
      {
        return 1f;
      }

      // Central differences of the smoothstep height field give the slope used for the surface
      // normal.
      var heightLeft = GetHeight(pixel - new Float2(1f, 0f));
      var heightRight = GetHeight(pixel + new Float2(1f, 0f));
      var heightUp = GetHeight(pixel - new Float2(0f, 1f));
      var heightDown = GetHeight(pixel + new Float2(0f, 1f));

      var slope = new Float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
      var normal = Hlsl.Normalize(new Float3(-slope.X, -slope.Y, 1f));

      var shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

      // A shade of 0.5 maps to 1 and leaves the color unchanged; bevelDepth blends from no effect
      // toward the full range of 0 to 2.
      return Hlsl.Lerp(1f, 2f * shade, constants.bevelDepth);
    }

    private float GetHeight(Float2 pixel)
    {
      return Hlsl.SmoothStep(0f, constants.bevelRamp, GetEdgeDistance(pixel));
    }

    /// <summary>
    /// Unmanaged stdcall entry point that Direct2D calls to create the effect instance for this
    /// shader.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    internal static unsafe int CreateEffect(void** effectImpl)
    {
      return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicBasketweaveShader>(effectImpl);
    }
  }

  private sealed partial class MosaicBasketweaveShaderTransform : RefTrackedObject, IPixelShaderTransformImpl
  {
    /// <summary>
    /// Read-only after construction; CreateTransform builds one transform for each shader value.
    /// </summary>
    private readonly int maxSampleOffset;
  }
}
