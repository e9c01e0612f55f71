/*
 * Wraps a Win32 handle so that CloseHandle runs on release, with zero or -1 treated as invalid.
 * Ownership defaults to true; the other constructors let the caller choose, optionally adopting an
 * existing value.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer;

using Windows = TerraFX.Interop.Windows.Windows;

internal class SafeTransactionHandle : PaintDotNet.Interop.SafeHandleZeroOrMinusOneIsInvalid<HANDLE>
{
	protected override bool ReleaseHandle()
	{
		return (bool)Windows.CloseHandle(this.handle);
	}

    public SafeTransactionHandle()
        : base(ownsHandle: true)
    {
    }

    public SafeTransactionHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    public SafeTransactionHandle(nint handle, bool ownsHandle)
        : base(ownsHandle)
    {
        SetHandle(handle);
    }
}
