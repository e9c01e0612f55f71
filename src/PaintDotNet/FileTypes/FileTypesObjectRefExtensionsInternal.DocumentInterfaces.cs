/*
 * Gives several file-type document interfaces their own CreateRef extension, so a caller gets back
 * a reference typed as the interface it passed in. Each overload forwards the object and that
 * interface's Type to the untyped ObjectRefExtensions.CreateRef, then casts the result back; the
 * methods share no state and need no call order.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes;

internal static partial class FileTypesObjectRefExtensionsInternal
{
    /// <summary>
    /// The explicit cast throws InvalidCastException if the returned object does not implement the
    /// requested interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFileTypeDocumentColorContextProvider CreateRef(this IFileTypeDocumentColorContextProvider objectRef) => (IFileTypeDocumentColorContextProvider)ObjectRefExtensions.CreateRef(objectRef, typeof(IFileTypeDocumentColorContextProvider));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFileTypeThumbnailLoader CreateRef(this IFileTypeThumbnailLoader objectRef) => (IFileTypeThumbnailLoader)ObjectRefExtensions.CreateRef(objectRef, typeof(IFileTypeThumbnailLoader));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFileTypeWrapper CreateRef(this IFileTypeWrapper objectRef) => (IFileTypeWrapper)ObjectRefExtensions.CreateRef(objectRef, typeof(IFileTypeWrapper));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static INativeFileTypeDocument CreateRef(this INativeFileTypeDocument objectRef) => (INativeFileTypeDocument)ObjectRefExtensions.CreateRef(objectRef, typeof(INativeFileTypeDocument));

    /// <summary>
    /// The closed generic type for the caller's TPixel is passed, so the reference is requested as
    /// exactly that pixel-typed interface rather than the non-generic one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static INativeFileTypeDocument<TPixel> CreateRefT<TPixel>(this INativeFileTypeDocument<TPixel> objectRef)
        where TPixel : unmanaged, PaintDotNet.Imaging.INaturalPixelInfo => (INativeFileTypeDocument<TPixel>)ObjectRefExtensions.CreateRef(objectRef, typeof(INativeFileTypeDocument<TPixel>));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IReadOnlyFileTypeDocumentColorContextProvider CreateRef(this IReadOnlyFileTypeDocumentColorContextProvider objectRef) => (IReadOnlyFileTypeDocumentColorContextProvider)ObjectRefExtensions.CreateRef(objectRef, typeof(IReadOnlyFileTypeDocumentColorContextProvider));
}
