/*
 * SafeHandle for a Win32 HANDLE that is closed with CloseHandle, with a blocking wait helper.
 */
using System;
using System.Buffers;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal sealed class SafeProcessHandle
    : SafeHandleZeroOrMinusOneIsInvalid<HANDLE>
{
    public SafeProcessHandle()
        : base(true)
    {
    }

    public SafeProcessHandle(bool ownsHandle) : base(ownsHandle)
    {
    }

    public SafeProcessHandle(HANDLE handle, bool ownsHandle) : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    public SafeProcessHandle(nint handle, bool ownsHandle) : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    protected override bool ReleaseHandle()
    {
        return CloseHandle(this.handle);
    }

    public bool Wait(int timeout)
    {
        // A timeout of -1 becomes 0xFFFFFFFF, which is INFINITE; only WAIT_OBJECT_0 (0) returns
        // true, so a timeout or WAIT_FAILED returns false.
        var result = WaitForSingleObject(this.handle, unchecked((uint)timeout));
        return result == 0;
    }
}
