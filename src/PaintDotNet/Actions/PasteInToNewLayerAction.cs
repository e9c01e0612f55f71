/*
 * Adds a blank layer through the workspace's history, then runs a PasteImageAction on it with the
 * optional masked bitmap given at construction. If the paste reports failure, one history step is
 * undone to remove the new layer and the result is false. It returns true only when both the layer
 * and the paste succeed.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.Imaging;
using PaintDotNet.Internal;
using PaintDotNet.PropertySystem;
using Windows.Foundation.Collections;
using ExecutionStatus = PaintDotNet.HistoryFunctions.HistoryFunctionResult;

namespace PaintDotNet.Actions
{
    /// <summary>
    /// This is a synchronous action.
    /// </summary>
    internal sealed class PasteInToNewLayerAction
    {
        private DocumentWorkspace docWorkspace;
        private Clipboard.MaskedBitmap? maskedBitmap;

        public PasteInToNewLayerAction(DocumentWorkspace docWorkspace)
            : this(docWorkspace, null)
        {
        }

        public PasteInToNewLayerAction(DocumentWorkspace docWorkspace, Clipboard.MaskedBitmap? maskedBitmap)
        {
            this.docWorkspace = docWorkspace;
            this.maskedBitmap = maskedBitmap;
        }

        public bool PerformAction()
        {
            try
            {
                return PerformActionImpl();
            }
            finally
            {
                // Runs on success, failure or exception, so a later call hands null to the paste
                // action instead of the same bitmap.
                maskedBitmap = null;
            }
        }

        private bool PerformActionImpl()
        {
            if (docWorkspace.ApplyFunction(new AddNewBlankLayerFunction()) == ExecutionStatus.Success)
            {
                PasteImageAction pda = new PasteImageAction(docWorkspace, maskedBitmap);

                if (!pda.PerformAction())
                {
                    using (new WaitCursorChanger(docWorkspace))
                    {
                        // Steps back over the layer added above, so a failed paste does not leave
                        // an empty layer behind.
                        docWorkspace.History.StepBackward(docWorkspace.AppWorkspace);
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }
    }
}
