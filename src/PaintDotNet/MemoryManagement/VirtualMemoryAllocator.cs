/*
 * Reads system information once at construction to report page size and allocation granularity,
 * and creates VirtualMemory regions. Allocate without a protection argument defaults to ReadWrite.
 * The explicit IAllocator.Allocate returns the same kind of region typed as IBuffer.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using static TerraFX.Interop.Windows.Windows;
using TFXSysInfo = TerraFX.Interop.Windows.SYSTEM_INFO;

namespace PaintDotNet.MemoryManagement;

internal sealed class VirtualMemoryAllocator
    : RefTrackedObject,
      IVirtualMemoryAllocator
{
    private readonly TFXSysInfo systemInfo;

    public unsafe VirtualMemoryAllocator()
    {
        TFXSysInfo tempSysInfo;
        GetSystemInfo(&tempSysInfo);
        this.systemInfo = tempSysInfo;
    }

    /// <summary>
    /// The unchecked cast turns the unsigned dwPageSize into an int without an overflow check.
    /// </summary>
    public int PageSize => unchecked((int)this.systemInfo.dwPageSize);

    public int AllocationGranularity => unchecked((int)this.systemInfo.dwAllocationGranularity);

    public IVirtualMemory Allocate(long size, AllocationOptions options)
    {
        return Allocate(size, MemoryProtection.ReadWrite, options);
    }

    public IVirtualMemory Allocate(long size, MemoryProtection protection, AllocationOptions options)
    {
        return new VirtualMemory(size, options, protection);
    }

    IBuffer IAllocator.Allocate(long size, AllocationOptions options)
    {
        return this.Allocate(size, options);
    }
}
