using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    // The `bool` return values indicate whether or not new data was created, i.e. the pixel data changed.
    // Allows user to be avoid updating reference to a different object, and
    // subsequently obviates disposal that the user would have to manage themselves.

    internal interface ITileCompressor
    {
        /// <summary>
        /// The ref lets the compressor swap in a new tile object. When it returns false, the
        /// caller's reference is left as it was and nothing new needs disposing.
        /// </summary>
        bool CompressTile(
            ref IBitmap tile);

        bool CompressTile<TPixel>(
            ref IBitmap<TPixel> tile)
            where TPixel : unmanaged, INaturalPixelInfo;

        bool CompressTile(
            ref ILockedBitmap tile);

        bool CompressTile<TPixel>(
            ref ILockedBitmap<TPixel> tile)
            where TPixel : unmanaged, INaturalPixelInfo;
    }

    internal interface ITileCompressor<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        bool CompressTile(
            ref IBitmap<TPixel> tile);

        bool CompressTile(
            ref ILockedBitmap<TPixel> tile);

        /// <summary>
        /// RefHandle overloads follow the same rule: true means the handle now refers to new pixel
        /// data.
        /// </summary>
        bool CompressTile(
            ref RefHandle<IBitmap<TPixel>> tile);

        bool CompressTile(
            ref RefHandle<ILockedBitmap<TPixel>> tile);
    }
}
