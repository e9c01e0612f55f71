/*
 * Provides the paint bucket's canvas UI on top of the shared flood-fill UI. It loads two cursor
 * resources and coerces the canvas cursor again before base handling on each key press, key
 * release and pointer move.
 */
using PaintDotNet.Resources;
using PaintDotNet.Tools.FloodFill;
using PaintDotNet.UI.Input;

namespace PaintDotNet.Tools.PaintBucket;

internal sealed class PaintBucketToolUI
    : FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>
{
    /// <summary>
    /// Both cursors are loaded once in the constructor and kept for the life of this UI.
    /// </summary>
    private readonly CursorResource crosshairCursor;
    private readonly CursorResource crosshairSampleAllLayersCursor;

    public PaintBucketToolUI()
        : base()
    {
        this.crosshairCursor = CursorResource.Get("Cursors.PaintBucketToolCursor");

        this.crosshairSampleAllLayersCursor = CursorResource.Get("Cursors.PaintBucketToolSampleAllLayersCursor");
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        CoerceValue(CanvasCursorProperty);
        base.OnPreviewKeyDown(e);
    }

    protected override void OnPreviewKeyUp(KeyEventArgs e)
    {
        CoerceValue(CanvasCursorProperty);
        base.OnPreviewKeyUp(e);
    }

    protected override void OnPreviewPointerMoved(PointerEventArgs e)
    {
        CoerceValue(CanvasCursorProperty);
        base.OnPreviewPointerMoved(e);
    }
}
