using PaintDotNet.Functional;
using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas;

/// <summary>
/// The selection as it was when the snapshot was taken (later changes to the selection do not
/// reach it), with its area as geometry and as whole pixels, each worked out on first use.
/// </summary>
internal sealed class SelectionSnapshot
{
    private readonly Selection selection;

    public SelectionSnapshot(Selection selection)
    {
        Validate.IsNotNull(selection);

        // A private copy, so the lazy results below read the state of this moment.
        this.selection = new Selection();
        this.selection.Restore(selection.Save());

        this.GeometryList = LazyResult.New(() => this.selection.GetCachedGeometryList());

        // The pixels whose centres lie inside the selection, as one polygon per run of pixels.
        this.PixelatedGeometryList = LazyResult.New(() =>
            Rendering.GeometryList.FromNonOverlappingSortedScans(this.selection.GetPixelScans(this.selection.GetBounds())).EnsureFrozen());
    }

    public Result<GeometryList> GeometryList { get; }

    public Result<GeometryList> PixelatedGeometryList { get; }
}
