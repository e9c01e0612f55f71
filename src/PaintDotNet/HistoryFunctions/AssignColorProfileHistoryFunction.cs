using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Tags the document with another colour profile and leaves its pixels as they are (the colour
/// profile dialog's Assign); the memento puts the old colour context back.
/// </summary>
internal sealed class AssignColorProfileHistoryFunction
    : HistoryFunction
{
    private readonly IColorProfile newColorProfile;

    public AssignColorProfileHistoryFunction(IColorProfile newColorProfile)
        : base(ActionFlags.None)
    {
        ArgumentNullException.ThrowIfNull(newColorProfile);
        this.newColorProfile = newColorProfile;
    }

    private static string Name => PdnResources.GetString("ColorProfileAction.Assign.Name");
    private static ImageResource Image => UIImageResource.Get("Icons.MenuImageColorProfileIcon").ImageResource;

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        ColorProfileHistoryMemento memento = new(Name, Image, historyWorkspace);

        EnterCriticalRegion();
        historyWorkspace.Document.SetColorProfile(this.newColorProfile);

        return memento;
    }
}
