namespace PaintDotNet.Imaging;

internal static class PixelFormatInvokeExtensions
{
    /// <summary>
    /// Calls <paramref name="func"/> with the natural pixel type of the format as its type argument
    /// (<see cref="PixelFormats.Invoke{TContext, TResult}"/> in the receiver's form).
    /// </summary>
    /// <exception cref="ArgumentException">The format has no natural pixel type.</exception>
    public static TResult Invoke<TContext, TResult>(this in PixelFormat pixelFormat, IPixelFormatFunc<TContext, TResult> func, in TContext context)
        where TContext : allows ref struct
    {
        return PixelFormats.Invoke(func, in pixelFormat, in context);
    }
}
