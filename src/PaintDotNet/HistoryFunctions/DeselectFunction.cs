using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Selects nothing; the memento puts the old selection back.
/// </summary>
internal sealed class DeselectFunction
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("DeselectAction.Name");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuEditDeselectIcon").ImageResource;

    public DeselectFunction()
        : base(ActionFlags.None)
    {
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        // Nothing to record when nothing is selected.
        if (historyWorkspace.Selection.IsEmpty)
        {
            return null;
        }

        SelectionHistoryMemento memento = new(StaticName, StaticImage, historyWorkspace);
        EnterCriticalRegion();
        historyWorkspace.Selection.Reset();
        return memento;
    }
}
