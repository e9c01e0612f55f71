using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// The pixel-typed forms that callers ask for as CreateRefT (named apart from CreateRef, like the
/// generic overloads of <see cref="ImagingObjectRefExtensionsInternal"/>): each requests the closed
/// generic interface, so the new reference keeps the caller's pixel type.
/// </summary>
public static partial class ImagingObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSource<TPixel> CreateRefT<TPixel>(this IBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapSource<TPixel>)objectRef.CreateRef(typeof(IBitmapSource<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmap<TPixel> CreateRefT<TPixel>(this IBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmap<TPixel>)objectRef.CreateRef(typeof(IBitmap<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapLock<TPixel> CreateRefT<TPixel>(this IBitmapLock<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapLock<TPixel>)objectRef.CreateRef(typeof(IBitmapLock<TPixel>));
    }
}
