/*
 * Bitmap brush contract: a brush that paints from a device bitmap, with separate X and Y extend
 * modes and an interpolation mode, all settable.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906aa-12e2-11dc-9fed-001143a055f9")]
    [PreferDerivedInterface(typeof(IBitmapBrush1))]
    public interface IBitmapBrush
        : IBrush
    {
        /// <summary>
        /// Bitmap access uses a get/set method pair rather than a property.
        /// </summary>
        IDeviceBitmap GetBitmap();
        void SetBitmap(IDeviceBitmap value);

        ExtendMode ExtendModeX { get; set; }
        ExtendMode ExtendModeY { get; set; }
        InterpolationMode InterpolationMode { get; set; }
    }
}
