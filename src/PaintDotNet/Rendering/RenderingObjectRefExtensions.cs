using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides extension methods for working with <see cref="IObjectRef"/>.
    /// </summary>
    public static class RenderingObjectRefExtensions
    {
        /// <summary>
        /// Creates a new managed <see cref="ISurfaceRefWindow{TPixel}"/> for this instance.
        /// </summary>
        /// <returns>A new managed instance that refers to the same resource as <paramref name="objectRef"/>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ISurfaceRefWindow<TPixel> CreateRefT<TPixel>(this ISurfaceRefWindow<TPixel> objectRef)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The runtime type is passed so the proxy factory registered for
            // ISurfaceRefWindow<TPixel> is used, which makes the cast valid.
            return (ISurfaceRefWindow<TPixel>)objectRef.CreateRef(typeof(ISurfaceRefWindow<TPixel>));
        }
    }
}
