/*
 * Makes a new ISurfaceRef<TPixel> from an existing one, so call sites need no manual cast.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

public static class RenderingObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISurfaceRef<TPixel> CreateRefT<TPixel>(this ISurfaceRef<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The cast turns the result of CreateRef into the surface interface. It throws
        // InvalidCastException if the returned object does not implement that interface.
        return (ISurfaceRef<TPixel>)objectRef.CreateRef(typeof(ISurfaceRef<TPixel>));
    }
}
