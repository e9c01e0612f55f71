using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The document as part 014's file-type document, which the codecs read.
/// </summary>
partial class Document
{
    /// <summary>
    /// The document as a file-type document, which the codecs read: the layers (pixels, name,
    /// visibility, opacity, blend mode, user metadata), the resolution and the colour context.
    /// With isFullTransfer the caller gives this document up, so its pixels need not stay intact.
    /// </summary>
    internal IFileTypeDocument<ColorBgra32> ConvertToFileTypeDocument(IFileTypeDocumentFactory factory, bool isFullTransfer = false)
    {
        FileTypeDocument<ColorBgra32> result = new(factory, this.Size);

        try
        {
            result.Resolution = this.resolution;

            using (IColorContext? colorContext = GetColorContextRaw())
            {
                if (colorContext is not null)
                {
                    result.SetColorContext(colorContext);
                }
            }

            foreach (Layer layer in this.Layers)
            {
                BitmapLayer bitmapLayer = (BitmapLayer)layer;
                using IFileTypeBitmapLayer<ColorBgra32> ftLayer = result.CreateBitmapLayer(bitmapLayer.Surface.AsRegionPtr().Cast<ColorBgra32>());
                ftLayer.Name = layer.Name;
                ftLayer.Visible = layer.Visible;
                ftLayer.Opacity = layer.Opacity / 255.0f;
                ftLayer.BlendMode = layer.BlendMode;
                ftLayer.Metadata.ReplaceFrom(layer.Metadata);
                result.Layers.Add(ftLayer);
            }

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

}
