/*
 * Owns a Windows Color System transform handle, treating zero as invalid, and frees it with
 * DeleteColorTransform when released; ReleaseHandle reports whether the deletion succeeded.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Wcs;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class SafeWcsTransformHandle
    : SafeHandleZeroIsInvalid<HTRANSFORM>
{
    public SafeWcsTransformHandle()
        : base(ownsHandle: true)
    {
    }

    public SafeWcsTransformHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    public SafeWcsTransformHandle(HTRANSFORM hProfile, bool ownsHandle)
        : base(ownsHandle)
    {
        SetHandle(hProfile);
    }

    protected override bool ReleaseHandle()
    {
        var success = Windows.DeleteColorTransform(handle);
        return success;
    }
}
