using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.IO;

namespace PaintDotNet.Shell;
using IFileType = PaintDotNet.FileTypes.IFileType;

internal static partial class ThumbnailProvider
{
    /// <summary>
    /// The thumbnail the shell shows for a file: the one the file keeps where its loader reads one
    /// (the layered format), else the flattened image; made smaller, with its aspect ratio kept,
    /// when its longer edge is beyond maxEdgeLength (never larger). The result owns its pixels.
    /// </summary>
    private static IBitmapSource GetThumbnail(IFileType fileType, Stream stream, int maxEdgeLength)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(maxEdgeLength, 1);

        using IFileTypeLoader loader = fileType.CreateLoader();
        IBitmapSource? thumbnail = null;

        using (var thumbnailLoader = loader.TryCastOrCreateRefUnsafe<IFileTypeThumbnailLoader>())
        {
            if (thumbnailLoader.HasRef)
            {
                long position = stream.CanSeek ? stream.Position : -1;
                thumbnail = thumbnailLoader.Ref.TryLoadThumbnail(stream);

                if (thumbnail is null && position >= 0)
                {
                    // No thumbnail kept: the whole file is read after all.
                    stream.Position = position;
                }
            }
        }

        using IFileTypeDocument? document = thumbnail is null ? loader.Load(stream) : null;
        using IBitmapSource source = thumbnail ?? document!.GetCompositeBitmapBgra32();

        SizeInt32 size = PdnFileType.GetThumbnailSize(source.Size, maxEdgeLength);
        using IBitmapSource scaled = size == source.Size
            ? source.CreateRef()
            : source.CreateScaler(size, BitmapInterpolationMode2.HighQualityCubic);
        using IBitmapSource<ColorBgra32> converted = scaled.CreateFormatConverter<ColorBgra32>();

        IBitmap<ColorBgra32> result = BitmapAllocator.Allocate<ColorBgra32>(size, BitmapAllocationOptions.None);
        try
        {
            using (IBitmapLock<ColorBgra32> resultLock = result.Lock(new RectInt32(Point2Int32.Zero, size), BitmapLockOptions.Write))
            {
                converted.CopyPixels(resultLock);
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
