/*
 * Wraps a color context that must be of the EXIF color space kind, and frees itself during
 * construction if it is not.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICExifColorSpaceColorContext
    : WICColorContext,
        IExifColorSpaceColorContext
{
    internal WICExifColorSpaceColorContext(IWICColorContext* pColorContext)
        : base(pColorContext)
    {
        // Only set after the type check succeeds. If the check throws, the flag stays false and
        // the finally block disposes the half-built wrapper, so the native pointer is not leaked.
        bool freeContents = false;

        try
        {
            VerifyColorContextType(WICColorContextType.WICColorContextExifColorSpace);
            freeContents = true;
        }
        finally
        {
            if (!freeContents)
            {
                base.Dispose(true);
            }
        }
    }
}
