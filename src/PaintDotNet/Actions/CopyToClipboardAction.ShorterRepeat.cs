/*
 * Copies only the active layer. GetSource asks the renderer for a BGRA source of the layer at
 * ActiveLayerIndex and tags it with the document's color profile, with no color conversion.
 */
using PaintDotNet.Controls;
using PaintDotNet.Imaging;

namespace PaintDotNet.Actions;

internal sealed class CopyToClipboardAction(DocumentWorkspace docWorkspace)
    : CopyToClipboardActionBase(docWorkspace)
{
    protected override bool QueryCanPerformAction()
    {
        // Uses the base selection checks as they are and adds no document check.
        return base.QueryCanPerformAction();
    }

    protected override IIccBitmapSource<ColorBgra32> GetSource()
    {
        int activeLayerIndex = this.DocumentWorkspace.ActiveLayerIndex;

        using IBitmapSource<ColorBgra32> layerSourceBgra =
            this.DocumentWorkspace
            .DocumentCanvas
            .DocumentCanvasLayer
            .DocumentRenderer
            .NotNull()
            .CreateLayerSource(activeLayerIndex);

        using IColorProfile documentProfile = this.DocumentWorkspace.Document.NotNull().GetColorProfile();

        return IccBitmapSource.Create(layerSourceBgra, documentProfile);
    }
}
