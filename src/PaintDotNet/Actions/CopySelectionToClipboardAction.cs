/*
 * Puts the selection's outline, not its pixels, on the clipboard. PerformAction turns the cached
 * selection geometry into polygons, empties the clipboard inside a retrying transaction and writes
 * them through the selection marshaler. It returns false for an empty selection or for a
 * non-critical error, which is shown in an error dialog, and true otherwise.
 */
using System;
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dialogs;
using PaintDotNet.Rendering;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

internal sealed class CopySelectionToClipboardAction
{
    private readonly DocumentWorkspace docWorkspace;

    public CopySelectionToClipboardAction(DocumentWorkspace docWorkspace)
    {
        this.docWorkspace = Validate.IsNotNull(docWorkspace);
    }

    public bool PerformAction()
    {
        try
        {
            // The wait cursor lasts until the try block is left, whether it is left by return or
            // by exception.
            using var wc = new WaitCursorChanger(this.docWorkspace);

            GeometryList selectionGeometry =
                this.docWorkspace
                .Selection
                .GetCachedGeometryList();

            // An empty selection returns before the clipboard is opened, so its contents stay as
            // they were.
            if (selectionGeometry.IsEmpty)
            {
                return false;
            }

            var polygons = selectionGeometry.GetPolygonList();

            PdnClipboard.Instance.OpenAndUseWithRetry(
                this.docWorkspace,
                clipTx =>
                {
                    // Emptying first removes any earlier clipboard contents, leaving only the
                    // selection data written next.
                    clipTx.Empty();
                    new SelectionClipboardMarshaler().CreateWriter(clipTx).AddData(polygons);
                });
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalNonOomException(ex))
        {
            ExceptionDialog.ShowErrorDialog(this.docWorkspace, ex);
            return false;
        }

        return true;
    }
}
