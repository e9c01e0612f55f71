/*
 * Declares a device image whose resources can be offered up to free memory and later reclaimed.
 * The attribute points to the variant backed by a bitmap source.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("c9b664e5-74a1-4378-9ac2-eefc37a3f4d8")]
    [PreferDerivedInterface(typeof(IImageSourceFromBitmapSource))]
    public interface IImageSource : IDeviceImage
    {
        void OfferResources();

        bool TryReclaimResources();
    }
}
