/*
 * Reads CF_DIB clipboard data into a new BGRA32 bitmap tagged with the sRGB color profile. The DIB
 * header gives the size, pixels are copied into a freshly allocated bitmap and passed through
 * DetectAndFixDishonestAlpha, and the result is wrapped as an IIccBitmap. A failure at any step
 * yields null.
 */
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard
{
    internal sealed class DibIccBitmapClipboardReader
        : ClipboardReaderImpl<IIccBitmap>
    {
        public DibIccBitmapClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return Transaction.IsNativeDataPresent(TerraFX.Interop.Windows.CF.CF_DIB);
        }

        protected override IIccBitmap? OnMaybeGetDataT()
        {
            IIccBitmap? result = null;

            bool tryGetOk = Transaction.TryGetNativeData(
                TerraFX.Interop.Windows.CF.CF_DIB,
                data =>
                {
                    // When the header yields no size, nothing is allocated and result stays null.
                    if (DibHelpers.TryGetBitmapInfoSize(data, out SizeInt32 bitmapSize))
                    {
                        var bitmap = BitmapAllocator.Allocate<ColorBgra32>(bitmapSize);
                        bool success = false;

                        try
                        {
                            success = DibHelpers.TryCopyFromBitmapInfo(
                                data,
                                bitmap.AsRegionPtr());
                        }
                        finally
                        {
                            // The finally runs whether the copy returned or threw: on success the
                            // bitmap is wrapped, otherwise it is freed so it does not leak.
                            if (success)
                            {
                                PixelKernels.DetectAndFixDishonestAlpha(bitmap.AsRegionPtr());
                                result = Imaging.IccBitmap.Wrap(bitmap, ColorProfiles.Srgb);
                            }
                            else
                            {
                                DisposableUtil.Free(ref bitmap);
                            }
                        }
                    }
                });

            if (!tryGetOk || result is null)
            {
                // If the fetch reports failure after a bitmap was wrapped, the wrapper is freed
                // before null is returned.
                DisposableUtil.Free(ref result);
                return null;
            }

            return result;
        }
    }
}
