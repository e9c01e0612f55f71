/*
 * Copies the document renderer's snapshot rather than a single layer. GetSource takes a float RGBA
 * snapshot from the renderer and converts it to 8-bit BGRA through the document's color profile.
 * It then pairs the result with that same profile.
 */
using PaintDotNet.Controls;
using PaintDotNet.Imaging;

namespace PaintDotNet.Actions;

internal sealed class CopyFlattenedToClipboardAction(DocumentWorkspace docWorkspace)
    : CopyToClipboardActionBase(docWorkspace)
{
    protected override bool QueryCanPerformAction()
    {
        // Adds a loaded-document check to the base selection checks, since GetSource reads the
        // document's color profile.
        return base.QueryCanPerformAction()
            && DocumentWorkspace.Document is not null;
    }

    /// <summary>
    /// The color transformer targets the document profile, so the converted BGRA pixels match the
    /// profile attached to the result.
    /// </summary>
    protected override IIccBitmapSource<ColorBgra32> GetSource()
    {
        using IIccBitmapSource<ColorRgba128Float> snapshotRgba128Float =
            this.DocumentWorkspace
            .DocumentCanvas
            .DocumentCanvasLayer
            .DocumentRenderer
            .NotNull()
            .GetSnapshot();

        using IColorProfile documentProfile =
            this.DocumentWorkspace.Document
            .NotNull()
            .GetColorProfile();

        using IBitmapSource<ColorBgra32> convertedSample =
            snapshotRgba128Float.CreateColorTransformer<ColorBgra32>(documentProfile);

        return IccBitmapSource.Create(convertedSample, documentProfile);
    }
}
