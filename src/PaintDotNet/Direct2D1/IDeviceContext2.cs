/*
 * Combines a device context with effect, color-context and 3D lookup table factories, and adds
 * bitmap precision and color-context accessors.
 */
namespace PaintDotNet.Direct2D1
{
    internal unsafe interface IDeviceContext2
        : IDeviceContext,
          IDeviceEffectFactory,
          IDeviceColorContextFactory,
          ILookupTable3DFactory
    {
        BufferPrecision BitmapImagePrecision { get; set; }

        IDeviceColorContext GetColorContext();

        void SetColorContext(IDeviceColorContext colorContext);
    }
}
