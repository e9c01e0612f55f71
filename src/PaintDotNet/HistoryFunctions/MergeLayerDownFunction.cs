/*
 * Holds the localized name, the icon and the target layer index for merging a layer down. The
 * index is stored as given, without a range check.
 */
using PaintDotNet;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class MergeLayerDownFunction
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("MergeLayerDown.HistoryMementoName");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuLayersMergeLayerDownIcon").ImageResource;

    private readonly int layerIndex;

    public MergeLayerDownFunction(int layerIndex)
        : base(ActionFlags.None)
    {
        this.layerIndex = layerIndex;
    }
}
