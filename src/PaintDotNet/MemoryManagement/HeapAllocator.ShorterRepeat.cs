/*
 * Asks a memory manager to create a heap and exposes it as an AllocatorProxy that adds a reference
 * and disposes the proxied one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.MemoryManagement.Proxies;

namespace PaintDotNet.MemoryManagement
{
    public sealed class HeapAllocator
        : AllocatorProxy
    {
        internal HeapAllocator(IMemoryManager memoryManager)
            : base(memoryManager.CreateHeap(), ObjectRefProxyOptions.AddReference | ObjectRefProxyOptions.DisposesProxyRef)
        {
        }
    }
}
