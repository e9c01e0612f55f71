using System.Reflection;
using PaintDotNet;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

// The mosaic's packed-cell layouts (Tetromino, Pentomino) come from its packers' seeded search:
// every cell of the repeating period must belong to exactly one piece of the packer's size, as
// the shader reads it back (XY leads to the piece's base cell, ZW to the cell that carries its
// colour).
public class MosaicPackerTests
{
    [Theory]
    [InlineData("TetrominoPacker", 4, 64)]
    [InlineData("PentominoPacker", 5, 60)]
    public void PackTilesThePeriodWithWholePieces(string packerName, int pieceCells, int period)
    {
        MethodInfo pack = typeof(PdnMosaicEffect).GetNestedType(packerName, BindingFlags.NonPublic)!
            .GetMethod("Pack", BindingFlags.Public | BindingFlags.Static)!;
        using var cells = (RentedArray<Vector4Float>)pack.Invoke(null, [7u])!;
        Assert.Equal(period * period, cells.Length);

        int Wrap(int v) => ((v % period) + period) % period;
        var pieceSizes = new Dictionary<int, int>();
        var pieceShapes = new Dictionary<int, string>();
        for (int y = 0; y < period; y++)
        {
            for (int x = 0; x < period; x++)
            {
                Vector4Float cell = cells[y * period + x];
                int baseIndex = Wrap(y + (int)cell.Y) * period + Wrap(x + (int)cell.X);
                // The base cell leads to itself, and the colour cell lies in the same piece.
                Assert.Equal(Vector4Float.Zero.XY, cells[baseIndex].XY);
                Vector4Float anchor = cells[Wrap(y + (int)cell.W) * period + Wrap(x + (int)cell.Z)];
                Assert.Equal(baseIndex, Wrap(y + (int)cell.W + (int)anchor.Y) * period + Wrap(x + (int)cell.Z + (int)anchor.X));

                pieceSizes[baseIndex] = pieceSizes.GetValueOrDefault(baseIndex) + 1;
                pieceShapes[baseIndex] = pieceShapes.GetValueOrDefault(baseIndex) + $"{cell.X},{cell.Y};";
            }
        }

        Assert.All(pieceSizes.Values, size => Assert.Equal(pieceCells, size));
        // The search found a tiling of mixed forms, not the one-form fallback lattice.
        Assert.True(pieceShapes.Values.Distinct().Count() > 3);
    }
}
