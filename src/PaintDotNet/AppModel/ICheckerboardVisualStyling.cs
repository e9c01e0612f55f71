using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.AppModel;

/// <summary>
/// The checkerboard shown behind transparent pixels: its two colours and its pattern, which
/// repeats every <see cref="GetRepeatingBitmapSize"/> pixels.
/// </summary>
public interface ICheckerboardVisualStyling
{
    SrgbColor Color1 { get; }

    SrgbColor Color2 { get; }

    /// <summary>
    /// The size of the smallest bitmap that tiles into the checkerboard (two squares each way).
    /// </summary>
    SizeInt32 GetRepeatingBitmapSize(CheckerboardTileSize tileSize);

    /// <summary>
    /// Fills <paramref name="region"/> with the checkerboard whose pattern is anchored at
    /// -<paramref name="origin"/>, so regions rendered at neighbouring origins join up.
    /// </summary>
    void Render(RegionPtr<ColorBgr32> region, Point2Int32 origin, CheckerboardTileSize tileSize);
}
