using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Move
{
    /// <summary>
    /// The construction half: the drawer holds its own references to the content and the four
    /// colour profiles, and builds the effect chain on first draw after an invalidation.
    /// </summary>
    internal sealed partial class TransformedContentDrawer
    {
        public TransformedContentDrawer(
            IBitmapSource content,
            IColorProfile contentColorProfile,
            IColorProfile contentColorProfileLinear,
            IColorProfile targetColorProfile,
            IColorProfile targetColorProfileLinear)
        {
            this.contentBitmap = content.CreateRef();
            this.contentColorProfile = contentColorProfile.CreateRef();
            this.contentColorProfileLinear = contentColorProfileLinear.CreateRef();
            this.targetColorProfile = targetColorProfile.CreateRef();
            this.targetColorProfileLinear = targetColorProfileLinear.CreateRef();
        }

        /// <summary>
        /// The chain, in order: the content cropped to the coverage rectangle (inside the content)
        /// as a straight-alpha image, moved back to the rectangle's place, converted to linear
        /// light (enabled per draw), premultiplied, transformed, un-premultiplied, and converted
        /// to the target's space. Its output is straight-alpha pixels, which the caller's target
        /// keeps as they are.
        /// </summary>
        private void EnsureOutputEffectInitialized(IDeviceContext deviceContext)
        {
            if (this.outputEffect is not null)
            {
                return;
            }

            RectInt32 cropRect = RectInt32.Intersect(
                this.contentBitmapCropRect ?? new RectInt32(Point2Int32.Zero, this.contentBitmap!.Size),
                new RectInt32(Point2Int32.Zero, this.contentBitmap!.Size));

            this.contentBitmapCropped = this.contentBitmap.CreateClipper(cropRect);
            this.contentImage = deviceContext.CreateImageFromBitmap(
                this.contentBitmapCropped,
                null,
                BitmapImageOptions.UseStraightAlpha | BitmapImageOptions.DisableColorSpaceConversion);
            this.contentImageOffset = new OffsetEffect(deviceContext, this.contentImage, cropRect.Location);

            this.contentImageLinear = new ColorManagementEffect2(deviceContext);
            this.contentImageLinear.Properties.Source.Set(this.contentImageOffset, true);

            this.premultiplyEffect = new PremultiplyEffect(deviceContext, this.contentImageLinear);
            this.transform2DEffect = new AffineTransform2DEffect3(deviceContext, this.premultiplyEffect, Matrix3x2Double.Identity);

            this.unPremultiplyEffect = new UnPremultiplyEffect(deviceContext);
            this.unPremultiplyEffect.Properties.Input.Set(this.transform2DEffect, true);

            this.outputEffect = new ColorManagementEffect2(deviceContext);
            this.outputEffect.Properties.Source.Set(this.unPremultiplyEffect, true);
        }
    }
}
