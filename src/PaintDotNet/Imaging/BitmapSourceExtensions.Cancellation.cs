/*
 * Extension methods that wrap a bitmap source in a cancellable wrapper, always passing
 * throwOnCancel as true. The token stays a generic type parameter rather than the interface, so a
 * struct token is stored without boxing.
 */
namespace PaintDotNet.Imaging
{
    internal static partial class BitmapSourceExtensions
    {
        internal static IBitmapSource WithCancellation<TCancellationToken>(
            this IBitmapSource source,
            TCancellationToken cancelToken)
            where TCancellationToken : PaintDotNet.Threading.ICancellationToken
        {
            // The untyped overload builds the single-parameter wrapper, and the typed overload
            // below builds the pixel-typed one.
            return new CancellableBitmapSource<TCancellationToken>(source, cancelToken, throwOnCancel: true);
        }

        internal static IBitmapSource<TPixel> WithCancellation<TPixel, TCancellationToken>(
            this IBitmapSource<TPixel> source,
            TCancellationToken cancelToken)
            where TPixel : unmanaged, INaturalPixelInfo
            where TCancellationToken : PaintDotNet.Threading.ICancellationToken
        {
            return new CancellableBitmapSource<TPixel, TCancellationToken>(source, cancelToken, throwOnCancel: true);
        }
    }
}
