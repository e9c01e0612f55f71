/*
 * Shared base for clipboard copy actions. Subclasses supply the pixels through GetSource, and
 * QueryCanPerformAction decides whether the current selection can be copied. Subclasses reach the
 * workspace through DocumentWorkspace.
 */
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dialogs;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Png;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using System.IO.Compression;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

internal abstract class CopyToClipboardActionBase(DocumentWorkspace docWorkspace)
{
    protected DocumentWorkspace DocumentWorkspace => docWorkspace;

    protected abstract IIccBitmapSource<ColorBgra32> GetSource();

    protected virtual bool QueryCanPerformAction()
    {
        // Each of the three checks below must pass, or the action reports that it cannot run.
        var clippingBounds = docWorkspace.Selection.GetCachedClippingMaskSnappedByEpsilon();

        if (clippingBounds.IsEmpty)
        {
            return false;
        }

        RectDouble clippingBoundsRect = clippingBounds.Bounds;
        if (!clippingBoundsRect.HasArea)
        {
            return false;
        }

        // The real-valued bound can have area while its Int32 bound has none, and the copy works
        // on whole pixels, so both must have area.
        if (!clippingBoundsRect.Int32Bound.HasArea)
        {
            return false;
        }

        return true;
    }
}
