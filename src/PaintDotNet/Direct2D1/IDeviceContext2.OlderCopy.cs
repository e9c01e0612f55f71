/*
 * Version-2 device context in this namespace: adds image sources built from bitmap sources and
 * transformed image sources built on other image sources. PreferDerivedInterface names
 * IDeviceContext3 as the next version.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("394ea6a3-0c34-4321-950b-6ca20f0be6c7")]
    [PreferDerivedInterface(typeof(IDeviceContext3))]
    public interface IDeviceContext2
        : IDeviceContext1
    {
        /// <summary>
        /// Hides the PrimitiveBlend of IDeviceContext1 for callers that hold this interface.
        /// </summary>
        new PrimitiveBlend PrimitiveBlend { get; set; }

        IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(
            IBitmapSource bitmapSource,
            ImageSourceLoadingOptions options,
            AlphaMode alphaMode);

        /// <summary>
        /// Wraps an existing image source using the given transform properties.
        /// </summary>
        ITransformedImageSource CreateTransformedImageSource(
            IImageSource source,
            TransformedImageSourceProperties properties);
    }
}
