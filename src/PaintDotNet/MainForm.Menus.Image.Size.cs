/*
 * Shows the image size dialogs for File > New, Image > Resize and Image > Canvas Size. Each dialog
 * starts from a size: the last new image's size, or the document's size. Only on OK are its
 * results turned into a new document or into a history function on the active document.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddImageSizeItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Image.Resize.Text", "&Resize...", ShowResizeDialog, Keys.Control | Keys.R),
            Item("Menu.Image.CanvasSize.Text", "Canvas &Size...", ShowCanvasSizeDialog, Keys.Control | Keys.Shift | Keys.R),
        ]);
    }

    /// <summary>
    /// File > New: a new image of the size asked for (the last new image's size to start with).
    /// </summary>
    private void ShowNewImageDialog()
    {
        using ImageSizeDialog dialog = new(ImageSizeDialogType.FileNew);
        dialog.OriginalSize = this.lastNewImageSize;

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            // Stored only on OK, so a cancelled dialog leaves the next one starting from the
            // previous size.
            this.lastNewImageSize = dialog.ImageSize;
            this.AppWorkspace.NewDocument(CreateNewImage(dialog.ImageSize));
        }
    }

    /// <summary>
    /// Starts at NewImageSize and changes only through ShowNewImageDialog.
    /// </summary>
    private SizeInt32 lastNewImageSize = NewImageSize;

    private void ShowResizeDialog()
    {
        WithActiveDocument(dw =>
        {
            using ImageSizeDialog dialog = new(ImageSizeDialogType.ImageResize);
            dialog.OriginalSize = dw.Document!.Size;

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                dw.ApplyFunction(new ResizeImageFunction(dialog.ImageSize, dialog.ResamplingAlgorithm));
            }
        });
    }

    private void ShowCanvasSizeDialog()
    {
        WithActiveDocument(dw =>
        {
            using CanvasSizeDialog dialog = new();
            dialog.OriginalSize = dw.Document!.Size;

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The fill colour is read from the settings when OK is pressed, so Primary or
                // Secondary give the tools' colours at that moment.
                dw.ApplyFunction(new ResizeCanvasFunction(dialog.ImageSize, dialog.AnchorEdge, GetFillColor(dialog.FillColor)));
            }
        });
    }

    /// <summary>
    /// The colour of a canvas's new area: the tools' primary or secondary colour, or a fixed one.
    /// </summary>
    private static ColorBgra GetFillColor(CanvasSizeFillColor fillColor)
    {
        // Any value outside the five named members throws rather than picking a colour.
        return fillColor switch
        {
            CanvasSizeFillColor.Transparent => ColorBgra.TransparentBlack,
            CanvasSizeFillColor.PrimaryColor => AppSettings.Instance.Tools.PrimaryColor.Value,
            CanvasSizeFillColor.SecondaryColor => AppSettings.Instance.Tools.SecondaryColor.Value,
            CanvasSizeFillColor.White => ColorBgra.White,
            CanvasSizeFillColor.Black => ColorBgra.Black,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(fillColor, nameof(fillColor)),
        };
    }
}
