/*
 * SafeHandle for local-heap memory (HLOCAL) that is freed with LocalFree.
 */
using System.Buffers;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal sealed class SafeLocalMemoryHandle
    : SafeHandleZeroIsInvalid<HLOCAL>
{
    public SafeLocalMemoryHandle() 
        : base(true)
    {
    }

    public SafeLocalMemoryHandle(bool ownsHandle) 
        : base(ownsHandle)
    {
    }

    public SafeLocalMemoryHandle(HLOCAL hMem, bool ownsHandle) 
        : base(ownsHandle)
    {
        SetHandle(hMem);
    }

    protected override bool ReleaseHandle()
    {
        // LocalFree returns NULL on success, so a non-null result reports the release as failed.
        var rv = LocalFree(this.handle);
        return rv == HLOCAL.NULL;
    }
}
