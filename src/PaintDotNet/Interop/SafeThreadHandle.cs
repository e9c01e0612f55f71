/*
 * Wraps a Win32 thread handle so that, when owned, the runtime closes it with CloseHandle, and
 * lets callers block on the thread with a timeout.
 */
using System;
using System.Buffers;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal sealed class SafeThreadHandle
    : SafeHandleZeroOrMinusOneIsInvalid<HANDLE>
{
    public SafeThreadHandle()
        : base(true)
    {
    }

    public SafeThreadHandle(bool ownsHandle) : base(ownsHandle)
    {
    }

    public SafeThreadHandle(HANDLE handle, bool ownsHandle) : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    public SafeThreadHandle(nint handle, bool ownsHandle) : base(ownsHandle)
    {
        this.SetHandle(handle);
    }

    protected override bool ReleaseHandle()
    {
        return CloseHandle(this.handle);
    }

    /// <summary>
    /// Same rules as the process wait: -1 waits forever, and only WAIT_OBJECT_0 returns true.
    /// </summary>
    public bool Wait(int timeout)
    {
        // The unchecked cast keeps the bits, so -1 becomes 0xFFFFFFFF instead of throwing.
        var result = WaitForSingleObject(this.handle, unchecked((uint)timeout));
        // A timeout and a failed wait both give false, so callers cannot tell them apart.
        return result == 0;
    }
}
