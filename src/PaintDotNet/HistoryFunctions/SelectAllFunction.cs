/*
 * Supplies the localized name and the icon for Select All. Both are fetched again on each property
 * access.
 */
using PaintDotNet;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class SelectAllFunction
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("SelectAllAction.Name");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuEditSelectAllIcon").ImageResource;

    public SelectAllFunction()
        : base(ActionFlags.None)
    {
    }
}
