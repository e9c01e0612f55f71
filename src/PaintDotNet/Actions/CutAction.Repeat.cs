/*
 * Cuts by copying the active layer's selected pixels to the clipboard and then erasing the
 * selection, recording only the erase as one named undo step.
 */
using PaintDotNet;
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Diagnostics;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.Actions
{
    internal sealed class CutAction
    {
        public CutAction()
        {
        }

        public void PerformAction(DocumentWorkspace docWorkspace)
        {
            HistoryMemento memento;
            // With an empty selection nothing is copied, erased or recorded.
            if (docWorkspace.Selection.IsEmpty)
            {
                memento = null;
            }
            else
            {
                var copyFromLayerToClipboard = new CopyToClipboardAction(docWorkspace);

                // Erasing happens only if the copy reports success, so a failed copy never loses
                // pixels.
                if (!copyFromLayerToClipboard.PerformAction())
                {
                    memento = null;
                }
                else
                {
                    // The null tool mode stays pushed while the erase runs and is released at the
                    // end of this block.
                    using var pushNullToolMode = new PushNullToolMode(docWorkspace);
                    var eraseFunction = new EraseSelectionFunction();
                    var eraseMemento = eraseFunction.Execute(docWorkspace);

                    // Wrapping the erase memento gives the history entry the cut name and icon.
                    memento = new CompoundHistoryMemento(
                        PdnResources.GetString("CutAction.Name"),
                        UIImageResource.Get("Icons.MenuEditCutIcon").ImageResource,
                        [eraseMemento]);
                }
            }

            if (memento is not null)
            {
                docWorkspace.History.PushNewMemento(memento);
            }
        }
    }
}
