/*
 * Extension methods that get a new reference to an imaging object, typed as one particular
 * interface. Each method passes the Type of its own interface to the object's Type-taking
 * CreateRef and casts the returned object back to that interface, so callers get a typed result
 * without writing the cast themselves. Generic interfaces get a separate CreateRefT method, whose
 * requested type is the interface closed over the caller's pixel type arguments. Each method is
 * marked for aggressive inlining, which asks the JIT to replace the call with its body so the
 * wrapper adds no call of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal static partial class ImagingObjectRefExtensionsInternal
{
    /// <summary>
    /// The requested type here is fixed. The cast throws InvalidCastException if the returned
    /// object does not implement IBitmapCreateWindow, and a null result passes through the cast
    /// unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapCreateWindow CreateRef(this IBitmapCreateWindow objectRef)
    {
        return (IBitmapCreateWindow)objectRef.CreateRef(typeof(IBitmapCreateWindow));
    }

    /// <summary>
    /// The requested type is built from TPixel. Calling this with TPixel bound to ColorBgra32 asks
    /// for IBitmapCreateWindow&lt;ColorBgra32&gt;, not for the non-generic interface or for another
    /// pixel format.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapCreateWindow<TPixel> CreateRefT<TPixel>(this IBitmapCreateWindow<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapCreateWindow<TPixel>)objectRef.CreateRef(typeof(IBitmapCreateWindow<TPixel>));
    }

    /// <summary>
    /// The same pattern holds for clippers. The interface named in typeof must match the cast
    /// target; otherwise the object is asked for one type and then cast to another.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSourceCreateClipper CreateRef(this IBitmapSourceCreateClipper objectRef)
    {
        return (IBitmapSourceCreateClipper)objectRef.CreateRef(typeof(IBitmapSourceCreateClipper));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSourceCreateClipper<TPixel> CreateRefT<TPixel>(this IBitmapSourceCreateClipper<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapSourceCreateClipper<TPixel>)objectRef.CreateRef(typeof(IBitmapSourceCreateClipper<TPixel>));
    }

    /// <summary>
    /// This requests the metadata-only transform interface itself, and the object decides through
    /// its own CreateRef what it returns for that type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSourceMetadataOnlyTransform CreateRef(this IBitmapSourceMetadataOnlyTransform objectRef)
    {
        return (IBitmapSourceMetadataOnlyTransform)objectRef.CreateRef(typeof(IBitmapSourceMetadataOnlyTransform));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSourceMetadataOnlyTransform<TPixel> CreateRefT<TPixel>(this IBitmapSourceMetadataOnlyTransform<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapSourceMetadataOnlyTransform<TPixel>)objectRef.CreateRef(typeof(IBitmapSourceMetadataOnlyTransform<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSourceTransform CreateRef(this IBitmapSourceTransform objectRef)
    {
        return (IBitmapSourceTransform)objectRef.CreateRef(typeof(IBitmapSourceTransform));
    }

    /// <summary>
    /// The type parameter here is TPixelSource, and it is the only argument used to close the
    /// requested interface type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSourceTransform<TPixelSource> CreateRefT<TPixelSource>(this IBitmapSourceTransform<TPixelSource> objectRef)
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        return (IBitmapSourceTransform<TPixelSource>)objectRef.CreateRef(typeof(IBitmapSourceTransform<TPixelSource>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IColorMatrixBitmapTransform CreateRef(this IColorMatrixBitmapTransform objectRef)
    {
        return (IColorMatrixBitmapTransform)objectRef.CreateRef(typeof(IColorMatrixBitmapTransform));
    }

    /// <summary>
    /// Both pixel type parameters go into the requested type, so each pairing of input and output
    /// formats is a distinct request. Swapping TPixelIn and TPixelOut asks for a different type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IColorMatrixBitmapTransform<TPixelIn, TPixelOut> CreateRefT<TPixelIn, TPixelOut>(this IColorMatrixBitmapTransform<TPixelIn, TPixelOut> objectRef)
        where TPixelIn : unmanaged, INaturalPixelInfo
        where TPixelOut : unmanaged, INaturalPixelInfo
    {
        return (IColorMatrixBitmapTransform<TPixelIn, TPixelOut>)objectRef.CreateRef(typeof(IColorMatrixBitmapTransform<TPixelIn, TPixelOut>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IColorProfile CreateRef(this IColorProfile objectRef)
    {
        return (IColorProfile)objectRef.CreateRef(typeof(IColorProfile));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGammaConversionBitmapTransform CreateRef(this IGammaConversionBitmapTransform objectRef)
    {
        return (IGammaConversionBitmapTransform)objectRef.CreateRef(typeof(IGammaConversionBitmapTransform));
    }

    /// <summary>
    /// As with the color matrix transform, the source and destination pixel types both appear in
    /// the requested type, in that order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGammaConversionBitmapTransform<TPixelSource, TPixelDst> CreateRefT<TPixelSource, TPixelDst>(this IGammaConversionBitmapTransform<TPixelSource, TPixelDst> objectRef)
        where TPixelSource : unmanaged, INaturalPixelInfo
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return (IGammaConversionBitmapTransform<TPixelSource, TPixelDst>)objectRef.CreateRef(typeof(IGammaConversionBitmapTransform<TPixelSource, TPixelDst>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IIccBitmap CreateRef(this IIccBitmap objectRef)
    {
        return (IIccBitmap)objectRef.CreateRef(typeof(IIccBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IIccBitmapSource CreateRef(this IIccBitmapSource objectRef)
    {
        return (IIccBitmapSource)objectRef.CreateRef(typeof(IIccBitmapSource));
    }

    /// <summary>
    /// IIccBitmapSource&lt;TPixel&gt; and IIccBitmap&lt;TPixel&gt; have separate methods. Each cast
    /// target follows its own receiver type, so overload resolution picks a method by the static
    /// type of objectRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IIccBitmapSource<TPixel> CreateRefT<TPixel>(this IIccBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IIccBitmapSource<TPixel>)objectRef.CreateRef(typeof(IIccBitmapSource<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IIccBitmap<TPixel> CreateRefT<TPixel>(this IIccBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IIccBitmap<TPixel>)objectRef.CreateRef(typeof(IIccBitmap<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ILockedBitmap CreateRef(this ILockedBitmap objectRef)
    {
        return (ILockedBitmap)objectRef.CreateRef(typeof(ILockedBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ILockedBitmap<TPixel> CreateRefT<TPixel>(this ILockedBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ILockedBitmap<TPixel>)objectRef.CreateRef(typeof(ILockedBitmap<TPixel>));
    }

    /// <summary>
    /// The solid color bitmap and the solid color source interfaces each get their own pair: one
    /// non-generic CreateRef and one CreateRefT.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISolidColorBitmap CreateRef(this ISolidColorBitmap objectRef)
    {
        return (ISolidColorBitmap)objectRef.CreateRef(typeof(ISolidColorBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISolidColorBitmapSource CreateRef(this ISolidColorBitmapSource objectRef)
    {
        return (ISolidColorBitmapSource)objectRef.CreateRef(typeof(ISolidColorBitmapSource));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISolidColorBitmapSource<TPixel> CreateRefT<TPixel>(this ISolidColorBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ISolidColorBitmapSource<TPixel>)objectRef.CreateRef(typeof(ISolidColorBitmapSource<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISolidColorBitmap<TPixel> CreateRefT<TPixel>(this ISolidColorBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ISolidColorBitmap<TPixel>)objectRef.CreateRef(typeof(ISolidColorBitmap<TPixel>));
    }

    /// <summary>
    /// The tile-cached source has only a generic form; this class has no non-generic CreateRef for
    /// ITileCachedBitmapSource.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITileCachedBitmapSource<TPixel> CreateRefT<TPixel>(this ITileCachedBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (ITileCachedBitmapSource<TPixel>)objectRef.CreateRef(typeof(ITileCachedBitmapSource<TPixel>));
    }
}
