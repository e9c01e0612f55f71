using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.FileTypes;

public static partial class FileTypesService1Extensions
{
    /// <summary>
    /// Loads the file's composite image in TPixel's pixel format (colour-transformed to the target
    /// colour context, or to the one that suits that format when none is given).
    /// </summary>
    public static IFileTypeBitmapSource<TPixel> LoadFileAsBitmap<TPixel>(
        this IFileTypesService1 service,
        string filePath,
        IColorContext? targetColorContext = null)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        IFileTypeBitmapSource bitmap = service.LoadFileAsBitmap(filePath, PixelFormats.Get<TPixel>(), targetColorContext);
        return bitmap.CastOrTransferRef<IFileTypeBitmapSource<TPixel>>();
    }

    public static IFileTypeBitmapSource<TPixel>? TryLoadFileAsBitmap<TPixel>(
        this IFileTypesService1 service,
        string filePath,
        IColorContext? targetColorContext = null)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        try
        {
            return service.LoadFileAsBitmap<TPixel>(filePath, targetColorContext);
        }
        catch (Exception ex)
        {
            if (ex.IsCriticalException())
            {
                throw;
            }
            else
            {
                return null;
            }
        }
    }
}
