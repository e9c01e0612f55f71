/*
 * Result-returning counterparts of the pixel-format action: one receives a context by readonly
 * reference and may be a ref struct, the other takes no context.
 */
namespace PaintDotNet.Imaging;

internal interface IPixelFormatFunc<TContext, TResult>
    where TContext : allows ref struct
{
    TResult Invoke<TPixel>(in TContext context)
        where TPixel : unmanaged, INaturalPixelInfo;
}

internal interface IPixelFormatFunc<TResult>
{
    TResult Invoke<TPixel>()
        where TPixel : unmanaged, INaturalPixelInfo;
}
