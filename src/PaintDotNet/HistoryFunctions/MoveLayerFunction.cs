/*
 * Moves a layer to the adjacent index, keeps it active, redraws the document and returns a memento
 * named for the direction. A move past either end is skipped and leaves no history step.
 */
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Moves a layer one place up (towards the top of the stack) or down; the moved layer stays
/// active. A layer already at the top (or bottom) is not moved.
/// </summary>
internal sealed class MoveLayerFunction
    : HistoryFunction
{
    private readonly int layerIndex;
    private readonly bool up;

    public static string MoveUpName => PdnResources.GetString("MoveLayerUp.HistoryMementoName") ?? "Move Layer Up";
    public static ImageResource MoveUpImage => UIImageResource.Get("Icons.MenuLayersMoveLayerUpIcon").ImageResource;
    public static string MoveDownName => PdnResources.GetString("MoveLayerDown.HistoryMementoName") ?? "Move Layer Down";
    public static ImageResource MoveDownImage => UIImageResource.Get("Icons.MenuLayersMoveLayerDownIcon").ImageResource;

    public MoveLayerFunction(int layerIndex, bool up)
        : base(ActionFlags.None)
    {
        this.layerIndex = layerIndex;
        this.up = up;
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document document = historyWorkspace.Document;
        // The unsigned cast rejects negative indices and indices at or above the count in one
        // test.
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)this.layerIndex, (uint)document.Layers.Count, "layerIndex");

        // Up means a higher index, so index 0 is the bottom.
        int newIndex = this.up ? this.layerIndex + 1 : this.layerIndex - 1;

        // With 3 layers, moving index 2 up gives 3 and moving index 0 down gives -1; both return
        // null.
        if (newIndex < 0 || newIndex >= document.Layers.Count)
        {
            return null;
        }

        // The memento is built before the document changes.
        MoveLayerHistoryMemento memento = this.up
            ? new(MoveUpName, MoveUpImage, historyWorkspace, this.layerIndex, newIndex)
            : new(MoveDownName, MoveDownImage, historyWorkspace, this.layerIndex, newIndex);

        EnterCriticalRegion();
        document.Layers.Move(this.layerIndex, newIndex);
        historyWorkspace.ActiveLayerIndex = newIndex;
        document.Invalidate();
        return memento;
    }
}
