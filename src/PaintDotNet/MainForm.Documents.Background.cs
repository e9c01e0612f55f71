using PaintDotNet.Resources;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// A new image starts with one white layer, its background.
    /// </summary>
    static partial void AddBackgroundLayer(Document document)
    {
        BitmapLayer layer = new(document.Size)
        {
            Name = PdnResources.GetString("Layer.Background.Name") ?? "Background"
        };

        layer.Surface.Fill(ColorBgra.White);
        document.Layers.Add(layer);
    }
}
