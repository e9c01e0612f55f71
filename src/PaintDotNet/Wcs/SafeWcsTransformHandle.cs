/*
 * SafeHandle for a color transform; when it owns the handle, release calls DeleteColorTransform
 * and reports whether that succeeded.
 */
using TerraFX.Interop.Windows;
using PaintDotNet.Interop;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed class SafeWcsTransformHandle
    : SafeHandleZeroIsInvalid<HTRANSFORM>
{
    /// <summary>
    /// The parameterless constructor owns whatever handle it later receives.
    /// </summary>
    public SafeWcsTransformHandle()
        : base(true)
    {
    }

    public SafeWcsTransformHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    public SafeWcsTransformHandle(HTRANSFORM hProfile, bool ownsHandle)
        : base(ownsHandle)
    {
        this.SetHandle(hProfile);
    }

    protected override bool ReleaseHandle()
    {
        return Windows.DeleteColorTransform(this.handle);
    }
}
