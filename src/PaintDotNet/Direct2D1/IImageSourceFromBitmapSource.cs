/*
 * Extends the offerable image source with the bitmap source it reads from. Callers can fill its
 * cache for one rectangle or trim the cache down to another.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("77395441-1c8f-4555-8683-f50dab0fe792")]
    public interface IImageSourceFromBitmapSource
        : IImageSource
    {
        IBitmapSource Source { get; }

        void EnsureCached(RectInt32 rectToFill);

        void TrimCache(RectInt32 rectToPreserve);
    }
}
