using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// The stroke the source draws, and its content hook: each brush tool says what colour the
/// stroke's coverage lays down.
/// </summary>
internal abstract partial class BrushToolContentSourceBase<TTool, TChanges, TUI>
{
    private readonly TChanges changes;

    protected abstract void OnCopyContentPixels(RegionPtr<ColorBgra32> dstContent, Point2Int32 renderOffset);
}
