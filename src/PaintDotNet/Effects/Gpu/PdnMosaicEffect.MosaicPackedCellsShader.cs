using ComputeSharp;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    internal readonly partial struct MosaicPackedCellsShader
        : IPixelShader<MosaicPackedCellsShader>
    {
        /// <summary>
        /// The cell map's entry of the grid square at <paramref name="index"/>: the map holds one
        /// period of periodCells by periodCells squares, row-major, as the packers write it, and
        /// repeats across the plane, so the index is wrapped into the period first. XY leads back
        /// to the square's owning cell, ZW to the square that carries its sample point.
        /// </summary>
        private float4 GetCellData(float2 index)
        {
            // The half keeps the floored quotient exact for whole indices even where
            // invPeriodCells is not exactly 1/periodCells (a period of 60, say).
            float2 wrapped = index - periodCells * Hlsl.Floor((index + 0.5f) * invPeriodCells);
            return cellMap[(int)(wrapped.Y * periodCells + wrapped.X)];
        }
    }
}
