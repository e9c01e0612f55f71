/*
 * Describes a thumbnail source: an identifying object, a display name, and a bitmap whose edges
 * fit a requested length.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet
{
    internal interface IThumbnailProvider
    {
        object ThumbnailSourceID { get; }

        string ThumbnailName { get; }

        IIccBitmapSource CreateThumbnailBitmap(int maxEdgeLength);

        /// <summary>
        /// By default, builds the regular thumbnail and converts it to the scRGB profile as
        /// ColorPrgba64Half.
        /// </summary>
        IIccBitmapSource<ColorPrgba64Half> CreateThumbnailBitmapScRgb(int maxEdgeLength)
        {
            using IIccBitmapSource bitmap = this.CreateThumbnailBitmap(maxEdgeLength);
            return bitmap.CreateColorTransformer<ColorPrgba64Half>(ColorProfiles.ScRgb);
        }
    }
}
