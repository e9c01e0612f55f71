/*
 * Finds the nearest opaque palette color by checking every entry and keeping the smallest squared
 * distance.
 */
namespace PaintDotNet.Imaging.Quantization;

internal sealed class LinearSearchPaletteMap : PaletteMap
{
    public LinearSearchPaletteMap(PaletteTable table)
        : base(table)
    {
    }

    protected override byte OnFindClosestPaletteIndex(ColorBgr24 target)
    {
        byte closestIndex = 0;
        int closestDistanceSquared = ColorBgr24Util.GetDistanceSquared(target, this.OpaqueColors[0]);

        for (int index = 1; index < this.OpaqueColors.Length; ++index)
        {
            var paletteColor = this.OpaqueColors[index];
            int distanceSquared = ColorBgr24Util.GetDistanceSquared(target, paletteColor);

            if (distanceSquared < closestDistanceSquared)
            {
                closestIndex = (byte)index;
                closestDistanceSquared = distanceSquared;
            }
        }

        return closestIndex;
    }
}
