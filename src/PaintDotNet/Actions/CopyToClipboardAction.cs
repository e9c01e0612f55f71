/*
 * Copies only the active layer's pixels to the clipboard, without compositing the other layers,
 * tagged with the document's color profile.
 */
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;

namespace PaintDotNet.Actions
{
    internal sealed class CopyToClipboardAction
        : CopyToClipboardActionBase
    {
        public CopyToClipboardAction(DocumentWorkspace docWorkspace)
            : base(docWorkspace)
        {
        }

        protected override bool QueryCanPerformAction()
        {
            // Adds no checks beyond the base class's selection tests.
            return base.QueryCanPerformAction();
        }

        protected override IIccBitmapSource<ColorBgra32> GetSource()
        {
            // The layer is read by index when the copy runs, so it is whichever layer is active at
            // that moment.
            int layerIndex = DocumentWorkspace.ActiveLayerIndex;

            using var layerPixels = DocumentWorkspace
                .DocumentCanvas
                .DocumentCanvasLayer
                .DocumentRenderer
                .NotNull()
                .CreateLayerSource(layerIndex);

            using var docProfile = DocumentWorkspace.Document
                .NotNull()
                .GetColorProfile();

            return IccBitmapSource.Create(layerPixels, docProfile);
        }
    }
}
