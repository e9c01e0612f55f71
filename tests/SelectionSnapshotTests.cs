using PaintDotNet;
using PaintDotNet.Canvas;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class SelectionSnapshotTests
{
    [Fact]
    public void SnapshotKeepsTheSelectionOfItsMomentAndPixelatesByPixelCentres()
    {
        Selection selection = new();
        selection.SetContinuation(new RectDouble(0.4, 0.4, 2.2, 2.2), SelectionCombineMode.Replace);
        selection.CommitContinuation();

        SelectionSnapshot snapshot = new(selection);

        // changed after the snapshot: the snapshot does not follow
        selection.SetContinuation(new RectDouble(10, 10, 5, 5), SelectionCombineMode.Replace);
        selection.CommitContinuation();

        RectDouble bounds = snapshot.GeometryList.Value.Bounds;
        Assert.Equal(0.4, bounds.Left, 9);
        Assert.Equal(2.6, bounds.Bottom, 9);

        // pixel centres 0.5, 1.5 and 2.5 lie inside 0.4..2.6 on each axis: 3x3 whole pixels
        Assert.Equal(new RectDouble(0, 0, 3, 3), snapshot.PixelatedGeometryList.Value.Bounds);
    }
}
