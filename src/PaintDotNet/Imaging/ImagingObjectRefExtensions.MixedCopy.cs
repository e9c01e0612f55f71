/*
 * Typed wrappers over the object-reference CreateRef(Type) call. Each extension asks the given
 * reference for a new reference of exactly its own interface type and casts the result back to
 * that type, so callers get a strongly typed reference without naming the type twice. Non-generic
 * interfaces use CreateRef, and generic pixel-typed interfaces use CreateRefT with the closed
 * generic type such as IIccBitmap<TPixel>. Every method is marked for aggressive inlining, and
 * only the palette overload is public. A non-null result that does not implement the requested
 * interface throws InvalidCastException at the cast.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// <b>INTERNAL USE ONLY.</b> A class that provides some helper methods for working
/// with <see cref="IObjectRef"/>s and their implementing classes.
/// </summary>
public static class ImagingObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBitmapCreateWindow CreateRef(this IBitmapCreateWindow objectRef)
    {
        // The requested type is the interface itself, not the object's runtime type, so the result
        // is typed as IBitmapCreateWindow.
        return (IBitmapCreateWindow)objectRef.CreateRef(typeof(IBitmapCreateWindow));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBitmapCreateWindow<TPixel> CreateRefT<TPixel>(this IBitmapCreateWindow<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // typeof on the closed generic passes the concrete pixel type, such as
        // IBitmapCreateWindow<ColorBgra32> when TPixel is ColorBgra32.
        return (IBitmapCreateWindow<TPixel>)objectRef.CreateRef(typeof(IBitmapCreateWindow<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBitmapSourceCreateClipper CreateRef(this IBitmapSourceCreateClipper objectRef)
    {
        // Clipper factories get the same treatment; the cast to IBitmapSourceCreateClipper is the
        // only check that CreateRef honored the requested type.
        return (IBitmapSourceCreateClipper)objectRef.CreateRef(typeof(IBitmapSourceCreateClipper));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBitmapSourceCreateClipper<TPixel> CreateRefT<TPixel>(this IBitmapSourceCreateClipper<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapSourceCreateClipper<TPixel>)objectRef.CreateRef(typeof(IBitmapSourceCreateClipper<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPalette CreateRef(this IPalette objectRef)
    {
        // This is the only public member, so code outside this assembly can call it on palettes.
        return (IPalette)objectRef.CreateRef(typeof(IPalette));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IColorProfile CreateRef(this IColorProfile objectRef)
    {
        return (IColorProfile)objectRef.CreateRef(typeof(IColorProfile));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IIccBitmap CreateRef(this IIccBitmap objectRef)
    {
        return (IIccBitmap)objectRef.CreateRef(typeof(IIccBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IIccBitmapSource CreateRef(this IIccBitmapSource objectRef)
    {
        return (IIccBitmapSource)objectRef.CreateRef(typeof(IIccBitmapSource));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IIccBitmapSource<TPixel> CreateRefT<TPixel>(this IIccBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IIccBitmapSource<TPixel>)objectRef.CreateRef(typeof(IIccBitmapSource<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IIccBitmap<TPixel> CreateRefT<TPixel>(this IIccBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IIccBitmap<TPixel>)objectRef.CreateRef(typeof(IIccBitmap<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ILockedBitmap CreateRef(this ILockedBitmap objectRef)
    {
        return (ILockedBitmap)objectRef.CreateRef(typeof(ILockedBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ILockedBitmap<TPixel> CreateRefT<TPixel>(this ILockedBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ILockedBitmap<TPixel>)objectRef.CreateRef(typeof(ILockedBitmap<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ISolidColorBitmap CreateRef(this ISolidColorBitmap objectRef)
    {
        return (ISolidColorBitmap)objectRef.CreateRef(typeof(ISolidColorBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ISolidColorBitmapSource CreateRef(this ISolidColorBitmapSource objectRef)
    {
        return (ISolidColorBitmapSource)objectRef.CreateRef(typeof(ISolidColorBitmapSource));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ISolidColorBitmapSource<TPixel> CreateRefT<TPixel>(this ISolidColorBitmapSource<TPixel> objectRef)
         where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ISolidColorBitmapSource<TPixel>)objectRef.CreateRef(typeof(ISolidColorBitmapSource<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ISolidColorBitmap<TPixel> CreateRefT<TPixel>(this ISolidColorBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ISolidColorBitmap<TPixel>)objectRef.CreateRef(typeof(ISolidColorBitmap<TPixel>));
    }
}
