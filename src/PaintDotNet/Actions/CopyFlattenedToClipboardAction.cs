/*
 * Copies the whole composited image, rather than a single layer, to the clipboard: the renderer's
 * snapshot is converted to BGRA32 in the document's color profile and returned with that profile
 * attached.
 */
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;

namespace PaintDotNet.Actions
{
    internal sealed class CopyFlattenedToClipboardAction
        : CopyToClipboardActionBase
    {
        public CopyFlattenedToClipboardAction(DocumentWorkspace docWorkspace)
            : base(docWorkspace)
        {
        }

        protected override bool QueryCanPerformAction()
        {
            // Beyond the base selection checks, a document must exist, since GetSource reads its
            // color profile.
            return
                base.QueryCanPerformAction() &&
                DocumentWorkspace.Document != null;
        }

        protected override IIccBitmapSource<ColorBgra32> GetSource()
        {
            using var docSnapshot = this.DocumentWorkspace
                .DocumentCanvas
                .DocumentCanvasLayer
                .DocumentRenderer
                .NotNull()
                .GetSnapshot();

            using var docProfile = this.DocumentWorkspace.Document
                .NotNull()
                .GetColorProfile();

            using var bgra32 = docSnapshot.CreateColorTransformer<ColorBgra32>(docProfile);
            return IccBitmapSource.Create(bgra32, docProfile);
        }
    }
}
