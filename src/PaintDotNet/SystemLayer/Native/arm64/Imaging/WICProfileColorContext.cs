/*
 * Wraps a color context that must be of the ICC profile kind, and frees itself during construction
 * if it is not.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICProfileColorContext
    : WICColorContext,
        IProfileColorContext
{
    internal WICProfileColorContext(IWICColorContext* pColorContext)
        : base(pColorContext)
    {
        // Only set after the profile type check passes. If the check throws, the finally block
        // disposes the wrapper so the native pointer is not leaked, and the exception still
        // reaches the caller.
        bool freeContents = false;

        try
        {
            VerifyColorContextType(WICColorContextType.WICColorContextProfile);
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
