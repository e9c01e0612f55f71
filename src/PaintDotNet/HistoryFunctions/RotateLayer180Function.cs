/*
 * Rotates one layer by 180 degrees as a single undoable step. The returned compound memento first
 * records a deselect, when a selection exists, and then the rotation.
 */
using PaintDotNet;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

internal sealed class RotateLayer180Function
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("RotateLayer180Action.Name");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuLayersRotate180Icon").ImageResource;

    private readonly int layerIndex;

    public RotateLayer180Function(int layerIndex)
        : base(ActionFlags.None)
    {
        this.layerIndex = layerIndex;
    }

    protected override HistoryMemento OnExecute(IHistoryWorkspace historyWorkspace)
    {
        CompoundHistoryMemento hmr = new CompoundHistoryMemento(StaticName, StaticImage);

        // Deselect runs only for a non-empty selection, so no empty deselect step is recorded.
        if (!historyWorkspace.Selection.IsEmpty)
        {
            DeselectFunction deselectAction = new DeselectFunction();
            this.EnterCriticalRegion();
            HistoryMemento ha = deselectAction.Execute(historyWorkspace);
            hmr.AddMemento(ha);
        }

        RotateLayer180HistoryMemento rl180hmm = new RotateLayer180HistoryMemento(null, null, historyWorkspace, this.layerIndex);
        // Entered before the layer changes, as it is before the deselect.
        this.EnterCriticalRegion();
        rl180hmm.PerformUndo(null); // actually perform the action
        hmr.AddMemento(rl180hmm); // save it to the history

        return hmr;
    }
}
