/*
 * Generic callback given a pixel type argument and a context passed by readonly reference, which
 * may be a ref struct.
 */
namespace PaintDotNet.Imaging;

internal interface IPixelFormatAction<TContext>
    where TContext : allows ref struct
{
    void Invoke<TPixel>(in TContext context)
        where TPixel : unmanaged, INaturalPixelInfo;
}
