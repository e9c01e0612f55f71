namespace PaintDotNet.AppModel;

/// <summary>
/// The size of the squares of the checkerboard drawn behind transparent pixels (CheckerboardUtil
/// gives each its multiplier of the base square size).
/// </summary>
public enum CheckerboardTileSize
{
    Small,
    Medium,
    Large
}
