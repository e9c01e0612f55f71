using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The document as the codecs' file-type document (PaintDotNet.FileTypes).
/// </summary>
partial class Document
{
    /// <summary>
    /// The document as a file-type document, which the codecs read: the layers (pixels, name,
    /// visibility, opacity, blend mode, user metadata), the resolution and the colour context.
    /// With isFullTransfer the layers of the result use this document's pixel memory (no copy), so
    /// this document must outlive the result; otherwise the pixels are copied and the result stands
    /// on its own.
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
                RegionPtr<ColorBgra32> pixels = bitmapLayer.Surface.AsRegionPtr().Cast<ColorBgra32>();
                using IFileTypeBitmapLayer<ColorBgra32> ftLayer = isFullTransfer
                    ? result.CreateBitmapLayer(pixels)
                    : CreateBitmapLayerCopy(result, pixels);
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

    private static IFileTypeBitmapLayer<ColorBgra32> CreateBitmapLayerCopy(FileTypeDocument<ColorBgra32> document, RegionPtr<ColorBgra32> pixels)
    {
        IFileTypeBitmapLayer<ColorBgra32> layer = document.CreateBitmapLayer();
        using IFileTypeBitmapSink<ColorBgra32> sink = layer.GetBitmap();
        using IFileTypeBitmapLock<ColorBgra32> bitmapLock = sink.Lock(new RectInt32(0, 0, pixels.Width, pixels.Height), BitmapLockOptions.Write);
        pixels.CopyTo(bitmapLock.AsRegionPtr());
        return layer;
    }

    /// <summary>
    /// A document made from a file-type document that a codec read: its layers (pixels copied, so
    /// the result stands on its own), their name, visibility, opacity, blend mode and user
    /// metadata, the resolution and the colour context. The result is not dirty.
    /// </summary>
    internal static Document FromFileTypeDocument(IReadOnlyFileTypeDocument<ColorBgra32> source)
    {
        ArgumentNullException.ThrowIfNull(source);
        Document document = new(source.Size);

        try
        {
            document.Resolution = source.Resolution;

            using (IColorContext colorContext = source.GetColorContext())
            {
                document.SetColorContext(colorContext);
            }

            // The list is a list of both generic and non-generic layers, so it is read through the
            // generic view.
            IReadOnlyList<IReadOnlyFileTypeLayer<ColorBgra32>> ftLayers = source.Layers;
            for (int i = 0; i < ftLayers.Count; ++i)
            {
                IReadOnlyFileTypeLayer<ColorBgra32> ftLayer = ftLayers[i];
                BitmapLayer layer = new(source.Size);

                try
                {
                    using (IFileTypeBitmapSource<ColorBgra32> bitmap = ftLayer.GetBitmap())
                    using (IFileTypeBitmapLock<ColorBgra32> bitmapLock = bitmap.Lock())
                    {
                        bitmapLock.AsRegionPtr().CopyTo(layer.Surface.AsRegionPtr().Cast<ColorBgra32>());
                    }

                    layer.Name = ftLayer.Name;
                    layer.Visible = ftLayer.Visible;
                    layer.Opacity = (byte)Math.Clamp(Math.Round(ftLayer.Opacity * 255.0f), 0, 255);
                    layer.BlendMode = ftLayer.BlendMode;
                    layer.Metadata.ReplaceWithDataFrom(ftLayer.Metadata.Custom.ToArray());
                    document.Layers.Add(layer);
                }
                catch
                {
                    layer.Dispose();
                    throw;
                }
            }

            document.Dirty = false;
            return document;
        }
        catch
        {
            document.Dispose();
            throw;
        }
    }
}
