using System.Drawing;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    public static class EffectInfo2Extensions
    {
        /// <summary>
        /// A GDI+ copy of the effect's image, which the caller owns and disposes; null when the
        /// effect has no image.
        /// </summary>
        public static Image? GetImageAsImage(this IEffectInfo2 effectInfo)
        {
            using IBitmapSource? image = effectInfo.GetImage();
            return image?.ToGdipBitmap();
        }

        /// <summary>
        /// The effect's image as a window icon, which the caller owns; null when the effect has no
        /// image.
        /// </summary>
        public static Icon? GetImageAsIcon(this IEffectInfo2 effectInfo)
        {
            using IBitmapSource? image = effectInfo.GetImage();
            return image?.ToGdipBitmap().ToIcon(disposeSource: true);
        }
    }
}
