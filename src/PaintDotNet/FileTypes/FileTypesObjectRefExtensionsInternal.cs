/*
 * Gives each file-type interface its own CreateRef extension, so the caller gets back the same
 * interface type it passed in rather than a weakly typed result. Each overload forwards to the
 * CreateRef overload that takes a Type, passing the interface's own Type, and casts the result
 * back to that interface. The compiler picks the overload from the argument's static type, so the
 * Type passed follows the declared type of the variable, not the runtime class of the object.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes;

internal static partial class FileTypesObjectRefExtensionsInternal
{
    /// <summary>
    /// The cast throws InvalidCastException if the returned object does not implement
    /// IAvifFileType; every overload below follows this same pattern with its own interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IAvifFileType CreateRef(this IAvifFileType objectRef) => (IAvifFileType)objectRef.CreateRef(typeof(IAvifFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBmpFileType CreateRef(this IBmpFileType objectRef) => (IBmpFileType)objectRef.CreateRef(typeof(IBmpFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDdsFileType CreateRef(this IDdsFileType objectRef) => (IDdsFileType)objectRef.CreateRef(typeof(IDdsFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFileTypeClassicToModernAdapter CreateRef(this IFileTypeClassicToModernAdapter objectRef) => (IFileTypeClassicToModernAdapter)objectRef.CreateRef(typeof(IFileTypeClassicToModernAdapter));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGifFileType CreateRef(this IGifFileType objectRef) => (IGifFileType)objectRef.CreateRef(typeof(IGifFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IJpegXLFileType CreateRef(this IJpegXLFileType objectRef) => (IJpegXLFileType)objectRef.CreateRef(typeof(IJpegXLFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IJpegXRFileType CreateRef(this IJpegXRFileType objectRef) => (IJpegXRFileType)objectRef.CreateRef(typeof(IJpegXRFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPdnFileType CreateRef(this IPdnFileType objectRef) => (IPdnFileType)objectRef.CreateRef(typeof(IPdnFileType));

    /// <summary>
    /// IPdnFileTypeLoader is a loader rather than a file type, but it gets the same treatment as
    /// the file-type interfaces above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPdnFileTypeLoader CreateRef(this IPdnFileTypeLoader objectRef) => (IPdnFileTypeLoader)objectRef.CreateRef(typeof(IPdnFileTypeLoader));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITgaFileType CreateRef(this ITgaFileType objectRef) => (ITgaFileType)objectRef.CreateRef(typeof(ITgaFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITiffFileType CreateRef(this ITiffFileType objectRef) => (ITiffFileType)objectRef.CreateRef(typeof(ITiffFileType));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IWebPFileType CreateRef(this IWebPFileType objectRef) => (IWebPFileType)objectRef.CreateRef(typeof(IWebPFileType));
}
