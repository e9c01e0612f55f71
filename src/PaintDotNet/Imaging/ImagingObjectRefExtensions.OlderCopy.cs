/*
 * Typed CreateRef overloads for the bitmap window, clipper and solid-color interfaces. Each one
 * calls the object's Type-taking CreateRef with its own interface type and casts the result back,
 * so callers keep the static type they started with rather than receiving an untyped reference.
 * Because each overload asks for exactly its own interface type, the returned reference is
 * requested as that interface. If the returned object does not implement it, the cast throws
 * InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    public static class ImagingObjectRefExtensions
    {
        /// <summary>
        /// The Type-taking CreateRef is a different overload from this extension, so the call does
        /// not recurse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IBitmapCreateWindow CreateRef(this IBitmapCreateWindow objectRef)
        {
            return (IBitmapCreateWindow)(objectRef.CreateRef(typeof(IBitmapCreateWindow)));
        }

        /// <summary>
        /// The generic overload passes the closed type, for example
        /// IBitmapCreateWindow&lt;ColorBgra32&gt; for that pixel type, so the new reference keeps
        /// its pixel type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IBitmapCreateWindow<TPixel> CreateRef<TPixel>(this IBitmapCreateWindow<TPixel> objectRef)
            where TPixel: unmanaged, INaturalPixelInfo
        {
            return (IBitmapCreateWindow<TPixel>)(objectRef.CreateRef(typeof(IBitmapCreateWindow<TPixel>)));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IBitmapSourceCreateClipper CreateRef(this IBitmapSourceCreateClipper objectRef)
        {
            return (IBitmapSourceCreateClipper)(objectRef.CreateRef(typeof(IBitmapSourceCreateClipper)));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IBitmapSourceCreateClipper<TPixel> CreateRef<TPixel>(this IBitmapSourceCreateClipper<TPixel> objectRef)
            where TPixel: unmanaged, INaturalPixelInfo
        {
            return (IBitmapSourceCreateClipper<TPixel>)(objectRef.CreateRef(typeof(IBitmapSourceCreateClipper<TPixel>)));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ISolidColorBitmapSource<TPixel> CreateRef<TPixel>(this ISolidColorBitmapSource<TPixel> objectRef)
            where TPixel: unmanaged, INaturalPixelInfo
        {
            return (ISolidColorBitmapSource<TPixel>)(objectRef.CreateRef(typeof(ISolidColorBitmapSource<TPixel>)));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ISolidColorBitmap<TPixel> CreateRef<TPixel>(this ISolidColorBitmap<TPixel> objectRef)
            where TPixel: unmanaged, INaturalPixelInfo
        {
            return (ISolidColorBitmap<TPixel>)(objectRef.CreateRef(typeof(ISolidColorBitmap<TPixel>)));
        }
    }
}
