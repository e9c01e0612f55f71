/*
 * Adds a typed shortcut that asks a bitmap row cache for a new reference under its own generic
 * interface type and casts the returned object back to that type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal static partial class ImagingObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapRowCache<TPixel> CreateRefT<TPixel>(this IBitmapRowCache<TPixel> objectRef)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return (IBitmapRowCache<TPixel>)objectRef.CreateRef(typeof(IBitmapRowCache<TPixel>));
        }
    }
}
