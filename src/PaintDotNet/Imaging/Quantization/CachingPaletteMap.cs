/*
 * Memoizes nearest-palette-index lookups of a wrapped map in a dictionary keyed by 24-bit color,
 * and shares the wrapped map's palette table.
 */
using PaintDotNet.Collections;

namespace PaintDotNet.Imaging.Quantization;

/// <summary>
/// Wraps a <see cref="PaletteMap"/> to provide caching for <see cref="PaletteMap.FindClosestPaletteIndex" />.
/// </summary>
internal sealed class CachingPaletteMap : PaletteMap
{
    private readonly PaletteMap paletteMap;
    private readonly DictionarySlim<ColorBgr24, int> indexCache;

    public CachingPaletteMap(PaletteMap paletteMap)
        : base(paletteMap.Table)
    {
        this.paletteMap = paletteMap;
        this.indexCache = new();
    }

    protected override byte OnFindClosestPaletteIndex(ColorBgr24 target)
    {
        // GetOrAddValueRef inserts -1 for an unseen color and returns a ref to its slot, so the
        // result is stored without a second lookup. Real indices are 0 to 255, so -1 cannot
        // collide with one.
        ref var cachedIndex = ref this.indexCache.GetOrAddValueRef(target, -1);
        if (cachedIndex == -1)
        {
            cachedIndex = this.paletteMap.FindClosestPaletteIndex((ColorBgra32)target);
        }

        return (byte)cachedIndex;
    }
}
