/*
 * Extension helpers for read-only file type documents: AsReadOnly routes to
 * ReadOnlyFileTypeDocumentWrapper.Create, GetCompositeBitmapBgra32 fixes the pixel type of the
 * generic composite call, and the ConvertToNative overloads forward unchanged to
 * NativeFileTypeDocument, differing only in how the target pixel format is given (none, a
 * PixelFormat value, or a type argument).
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public static partial class ReadOnlyFileTypeDocumentExtensions
{
    internal static IReadOnlyFileTypeDocument AsReadOnly(this IReadOnlyFileTypeDocument document)
    {
        return ReadOnlyFileTypeDocumentWrapper.Create(document);
    }

    internal static IReadOnlyFileTypeDocument<TPixel> AsReadOnly<TPixel>(this IReadOnlyFileTypeDocument<TPixel> document)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ReadOnlyFileTypeDocumentWrapper.Create(document);
    }

    public static IFileTypeCompositeBitmap<ColorBgra32> GetCompositeBitmapBgra32(this IReadOnlyFileTypeDocument document)
    {
        return GetCompositeBitmap<ColorBgra32>(document);
    }

    internal static INativeFileTypeDocument ConvertToNative(this IReadOnlyFileTypeDocument sourceDocument, bool reuseAllocations)
    {
        return NativeFileTypeDocument.ConvertToNative(sourceDocument, reuseAllocations);
    }

    /// <summary>
    /// Unlike its neighbours this overload has no this modifier, so it is called as a plain static
    /// method; the target format is passed by in reference.
    /// </summary>
    internal static INativeFileTypeDocument ConvertToNative(
        IReadOnlyFileTypeDocument sourceDocument,
        in PixelFormat targetFormat,
        bool reuseAllocations)
    {
        return NativeFileTypeDocument.ConvertToNative(sourceDocument, in targetFormat, reuseAllocations);
    }

    internal static INativeFileTypeDocument<TPixelTarget> ConvertToNative<TPixelTarget>(
        this IReadOnlyFileTypeDocument sourceDocument,
        bool reuseAllocations)
        where TPixelTarget : unmanaged, INaturalPixelInfo
    {
        return NativeFileTypeDocument.ConvertToNative<TPixelTarget>(sourceDocument, reuseAllocations);
    }
}
