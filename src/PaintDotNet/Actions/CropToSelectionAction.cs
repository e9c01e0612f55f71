/*
 * Crops the document to the selection by applying CropToSelectionFunction. The call is skipped
 * when the clipping mask is empty or its bounds cover less than one square pixel.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Rendering;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

internal static class CropToSelectionAction
{
    public static void PerformAction(DocumentWorkspace docWorkspace)
    {
        Validate.IsNotNull(docWorkspace);

        // The pushed tool mode stays in effect until the method returns, including on the early
        // returns.
        using var pntm = new PushNullToolMode(docWorkspace);

        GeometryList clippingMask = docWorkspace.Selection.GetCachedClippingMask();

        if (clippingMask.IsEmpty)
        {
            return;
        }

        RectDouble boundsRect = clippingMask.Bounds;
        // For example, a 0.5 by 1.5 bound has area 0.75 and is skipped.
        if (boundsRect.Area < 1)
        {
            return;
        }

        docWorkspace.ApplyFunction(new CropToSelectionFunction());
    }
}
