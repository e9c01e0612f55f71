using System;
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dialogs;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Tools.Move;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

/// <summary>
/// Pastes an image: the given masked bitmap, or else the image the clipboard holds (read through
/// the clipboard's image readers, the program's own masked bitmap first). The pixels are handed to
/// the move tool's paste (MoveTool.BeginPaste), where they float in Move Selected Pixels over the
/// mask's integer bounds with the mask as the selection, until the tool commits them; the tool's
/// history step takes the paste away. This is a synchronous action.
/// </summary>
internal sealed class PasteImageAction
{
    private readonly DocumentWorkspace docWorkspace;
    private readonly IMaskedBitmap? maskedBitmap;

    /// <summary>
    /// With a null <paramref name="maskedBitmap"/> the image is read from the clipboard. A given
    /// bitmap stays the caller's to dispose.
    /// </summary>
    public PasteImageAction(DocumentWorkspace docWorkspace, IMaskedBitmap? maskedBitmap)
    {
        this.docWorkspace = Validate.IsNotNull(docWorkspace);
        this.maskedBitmap = maskedBitmap;
    }

    public static string StaticName => PdnResources.GetString("PasteAction.Name") ?? "Paste";
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuEditPasteIcon").ImageResource;

    /// <summary>
    /// Returns true when the image was pasted and its history step pushed; false when there was
    /// nothing to paste (the user is told so) or the paste failed (the error is shown).
    /// </summary>
    public bool PerformAction()
    {
        IMaskedBitmap? fromClipboard = null;

        try
        {
            using var wc = new WaitCursorChanger(this.docWorkspace);

            IMaskedBitmap? pasted = this.maskedBitmap;

            if (pasted is null)
            {
                PdnClipboard.Instance.OpenAndUseWithRetry(
                    this.docWorkspace,
                    clipTx =>
                    {
                        // A retry reads again, so what an earlier round read is dropped first.
                        DisposableUtil.Free(ref fromClipboard);
                        fromClipboard = clipTx.CreateMaskedBitmapClipboardReader().MaybeGetData();
                    });

                pasted = fromClipboard;
            }

            if (pasted is null)
            {
                MessageBox.Show(
                    this.docWorkspace,
                    PdnResources.GetString("PasteAction.Error.NoImage") ?? "The clipboard does not contain an image.",
                    PdnInfo.BareProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return false;
            }

            // The move tool keeps the bitmap and the colour profile in its changes for as long as
            // they are undone and redone, so these references are handed over to it.
            MoveTool.BeginPaste(
                this.docWorkspace,
                StaticName,
                StaticImage,
                pasted.GetBitmap(),
                pasted.GetColorProfile(),
                pasted.MaskGeometry,
                Point2Int32.Zero);

            return true;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalNonOomException(ex))
        {
            ExceptionDialog.ShowErrorDialog(this.docWorkspace, ex);
            return false;
        }
        finally
        {
            DisposableUtil.Free(ref fromClipboard);
        }
    }
}
