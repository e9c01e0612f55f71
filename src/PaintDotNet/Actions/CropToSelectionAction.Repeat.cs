/*
 * Crops the document to the selection by applying a crop history function, and does nothing when
 * the selection is empty or covers less than one square pixel.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.HistoryFunctions;

namespace PaintDotNet.Actions
{
    internal static class CropToSelectionAction
    {
        public static void PerformAction(Controls.DocumentWorkspace docWorkspace)
        {
            Validate.IsNotNull(docWorkspace, nameof(docWorkspace));

            using var pushNullToolMode = new PushNullToolMode(docWorkspace);

            var selectionGeometry = docWorkspace.Selection.GetCachedClippingMask();

            if (selectionGeometry.IsEmpty)
            {
                return;
            }

            var bounds = selectionGeometry.Bounds;

            // For example, bounds of 0.5 by 1 have an area of 0.5, so nothing is cropped.
            if (bounds.Area < 1)
            {
                return;
            }

            docWorkspace.ApplyFunction(new CropToSelectionFunction());
        }
    }
}
