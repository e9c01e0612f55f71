/*
 * Cuts the selected pixels. It copies them with CopyToClipboardAction and, only if that copy
 * succeeds, erases the selection and pushes one compound history entry. An empty selection or a
 * failed copy leaves the document and history unchanged.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

internal sealed class CutAction
{
    public CutAction()
    {
    }

    public void PerformAction(DocumentWorkspace docWorkspace)
    {
        HistoryMemento? hm;

        if (docWorkspace.Selection.IsEmpty)
        {
            hm = null;
        }
        else
        {
            var copyAction = new CopyToClipboardAction(docWorkspace);

            if (!copyAction.PerformAction())
            {
                hm = null;
            }
            else
            {
                // The erase runs with the null tool mode pushed, and that mode ends with this else
                // block.
                using var pntm = new PushNullToolMode(docWorkspace);
                var erase = new EraseSelectionFunction();
                var eraseMemento = erase.Execute(docWorkspace);

                // Wrapping the erase memento gives the history list an entry with the Cut name and
                // icon rather than the erase function's own entry.
                hm = new CompoundHistoryMemento(
                    PdnResources.GetString("CutAction.Name"),
                    UIImageResource.Get("Icons.MenuEditCutIcon").ImageResource,
                    [eraseMemento]);
            }
        }

        if (hm is not null)
        {
            docWorkspace.History.PushNewMemento(hm);
        }
    }
}
