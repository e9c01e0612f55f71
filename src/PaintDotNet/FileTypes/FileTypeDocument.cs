/*
 * Holds default layer names and factory methods for file-type documents. The untyped Create
 * dispatches on the pixel format to a FileTypeDocument of the matching pixel type, and both paths
 * pass FileTypeDocumentFactory.Instance and the size.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

internal static class FileTypeDocument
{
    internal static string BackgroundLayerName { get; private set; } = "Background";

    /// <summary>
    /// A composite format string with a single {0} placeholder.
    /// </summary>
    internal static string DefaultLayerNameFormat { get; private set; } = "Layer {0}";

    /// <summary>
    /// Replaces both defaults at once; until this runs, the English strings above stay in effect.
    /// </summary>
    internal static void InitializeStringResources(string backgroundLayerName, string defaultLayerNameFormat)
    {
        BackgroundLayerName = backgroundLayerName;
        DefaultLayerNameFormat = defaultLayerNameFormat;
    }

    private sealed class FactoryDispatch : IPixelFormatFunc<SizeInt32, IFileTypeDocument>
    {
        private FactoryDispatch()
        {
        }

        public IFileTypeDocument Invoke<TPixel>(in SizeInt32 size)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new FileTypeDocument<TPixel>(FileTypeDocumentFactory.Instance, size);
        }

        public static readonly FactoryDispatch Instance = new();
    }

    public static IFileTypeDocument Create(SizeInt32 size, in PixelFormat pixelFormat)
    {
        return pixelFormat.Invoke(FactoryDispatch.Instance, in size);
    }

    public static IFileTypeDocument<TPixel> Create<TPixel>(SizeInt32 size)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return new FileTypeDocument<TPixel>(FileTypeDocumentFactory.Instance, size);
    }
}
