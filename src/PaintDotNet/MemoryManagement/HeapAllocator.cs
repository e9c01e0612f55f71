/*
 * Wraps a Win32 heap handle as an allocator whose Allocate hands out HeapBuffer objects carved
 * from that heap. Each buffer takes its own reference to the allocator, so the heap stays alive
 * while any buffer from it exists. Dispose destroys the heap only when ownsHeap is true. For a
 * borrowed heap such as the process heap, Dispose just clears the handle.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static TerraFX.Interop.Windows.Windows;
using HANDLE = TerraFX.Interop.Windows.HANDLE;

namespace PaintDotNet.MemoryManagement;

internal sealed class HeapAllocator
    : RefTrackedObject,
      IAllocator
{
    private HANDLE hHeap;
    private readonly bool ownsHeap;

    public HeapAllocator(HANDLE hHeap, bool ownsHeap)
    {
        this.hHeap = hHeap;
        this.ownsHeap = ownsHeap;
    }

    protected override void Dispose(bool disposing)
    {
        if (this.ownsHeap && this.hHeap != HANDLE.NULL)
        {
            if (!HeapDestroy(this.hHeap))
            {
                int lastError = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("HeapDestroy() returned FALSE", lastError);
            }
        }

        this.hHeap = HANDLE.NULL;

        base.Dispose(disposing);
    }

    internal HANDLE Handle => this.hHeap;

    public IBuffer Allocate(long size, AllocationOptions options)
    {
        return new HeapBuffer(this, size, options);
    }
}
