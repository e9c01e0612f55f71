using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal static partial class NativeFileTypeDocument
{
    /// <summary>
    /// Converts to the native document whose pixel type is TPixelTarget.
    /// </summary>
    public static INativeFileTypeDocument<TPixelTarget> ConvertToNative<TPixelTarget>(
        IReadOnlyFileTypeDocument sourceDocument,
        bool reuseAllocations)
        where TPixelTarget : unmanaged, INaturalPixelInfo
    {
        PixelFormat targetFormat = default(TPixelTarget).PixelFormat;
        return (INativeFileTypeDocument<TPixelTarget>)ConvertToNative(sourceDocument, in targetFormat, reuseAllocations);
    }

    /// <summary>
    /// When the source is already in the target pixel type and reuseAllocations is true, the native
    /// document reads the source's own layers (it holds a reference of its own to the source).
    /// Otherwise a new document in the target format is made with the source's size, resolution,
    /// metadata and color context, and each layer is copied into it (converted to TPixelTarget),
    /// keeping its name, visibility, opacity, blend mode and metadata.
    /// </summary>
    private static INativeFileTypeDocument ConvertToNativeImpl<TPixelSource, TPixelTarget>(
        IReadOnlyFileTypeDocument<TPixelSource> sourceDocument,
        bool reuseAllocations)
        where TPixelSource : unmanaged, INaturalPixelInfo
        where TPixelTarget : unmanaged, INaturalPixelInfo
    {
        if (reuseAllocations && typeof(TPixelSource) == typeof(TPixelTarget))
        {
            return new NativeFileTypeDocument<TPixelTarget>(sourceDocument.CreateRef<IReadOnlyFileTypeDocument<TPixelTarget>>());
        }

        PixelFormat targetFormat = default(TPixelTarget).PixelFormat;
        IFileTypeDocument<TPixelTarget> targetDocument = (IFileTypeDocument<TPixelTarget>)sourceDocument.Factory.CreateDocument(sourceDocument.Size, in targetFormat);
        try
        {
            targetDocument.Resolution = sourceDocument.Resolution;
            targetDocument.Metadata.ReplaceFrom(sourceDocument.Metadata);

            using (IColorContext colorContext = sourceDocument.GetColorContext())
            {
                targetDocument.SetColorContext(colorContext);
            }

            foreach (IReadOnlyFileTypeLayer<TPixelSource> sourceLayer in (IReadOnlyList<IReadOnlyFileTypeLayer<TPixelSource>>)sourceDocument.Layers)
            {
                using IFileTypeBitmapLayer<TPixelTarget> targetLayer = targetDocument.CreateBitmapLayer();
                if (sourceLayer.NameRaw is string name)
                {
                    targetLayer.Name = name;
                }

                targetLayer.Visible = sourceLayer.Visible;
                targetLayer.Opacity = sourceLayer.Opacity;
                targetLayer.BlendMode = sourceLayer.BlendMode;
                targetLayer.Metadata.ReplaceFrom(sourceLayer.Metadata);

                using (IFileTypeBitmapSink<TPixelTarget> targetBitmap = targetLayer.GetBitmap())
                using (IFileTypeBitmapSource<TPixelSource> sourceBitmap = sourceLayer.GetBitmap())
                {
                    if (typeof(TPixelSource) == typeof(TPixelTarget))
                    {
                        sourceBitmap.CopyPixelsParallel(targetBitmap, TilingStrategy.UsageBased, maxDegreeOfParallelism: -1);
                    }
                    else
                    {
                        using IBitmapSource<TPixelTarget> convertedBitmap = sourceBitmap.CreateFormatConverter<TPixelTarget>();
                        convertedBitmap.CopyPixelsParallel(targetBitmap, TilingStrategy.UsageBased, maxDegreeOfParallelism: -1);
                    }
                }

                // The layer is added only after its pixels are filled.
                targetDocument.Layers.Add(targetLayer);
            }

            return new NativeFileTypeDocument<TPixelTarget>(targetDocument);
        }
        catch
        {
            targetDocument.Dispose();
            throw;
        }
    }
}
