using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Clipboard
{
    internal sealed partial class MaskedBitmap
    {
        /// <summary>
        /// Without a mask the whole bitmap counts: the mask is its rectangle, which needs no
        /// antialiasing.
        /// </summary>
        public MaskedBitmap(IBitmapSource<ColorBgra32> bitmap, IColorProfile? colorProfile)
            : this(bitmap.Size, bitmap, colorProfile, null, SelectionRenderingQuality.Aliased)
        {
        }

        public MaskedBitmap(
            IBitmapSource<ColorBgra32> bitmap,
            IColorProfile? colorProfile,
            GeometryList maskGeometry,
            SelectionRenderingQuality maskGeometryQuality)
            : this(bitmap.Size, bitmap, colorProfile, maskGeometry, maskGeometryQuality)
        {
        }

        /// <summary>
        /// Copies the pixels of the source's top-left corner, at most <paramref name="maxSize"/> of
        /// them, into a bitmap of its own; the colour profile gets a reference of its own, and the
        /// mask is kept as a frozen copy (the bitmap's rectangle when there is none).
        /// </summary>
        private MaskedBitmap(
            SizeInt32 maxSize,
            IBitmapSource<ColorBgra32> source,
            IColorProfile? colorProfile,
            GeometryList? maskGeometry,
            SelectionRenderingQuality maskGeometryQuality)
        {
            ArgumentNullException.ThrowIfNull(source);

            SizeInt32 sourceSize = source.Size;
            SizeInt32 size = new SizeInt32(
                Math.Min(maxSize.Width, sourceSize.Width),
                Math.Min(maxSize.Height, sourceSize.Height));

            this.bitmap = new SerializableBitmapWrapper<ColorBgra32>(
                source.ToBitmap(new RectInt32(Point2Int32.Zero, size)));
            this.colorProfile = colorProfile?.CreateRef<IColorProfile>();
            this.maskGeometry = maskGeometry?.ToFrozen() ?? new GeometryList(new RectInt32(Point2Int32.Zero, size)).EnsureFrozen();
            this.maskGeometryQuality = maskGeometryQuality;
        }
    }
}
