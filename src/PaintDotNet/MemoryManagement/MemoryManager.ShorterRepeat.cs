/*
 * Exposes the system layer's memory manager singleton under this namespace.
 */
using PaintDotNet.SystemLayer;

namespace PaintDotNet.MemoryManagement;

internal static class MemoryManager
{
    public static IMemoryManager Instance => SystemLayer.MemoryManagement.MemoryManager.Instance;
}
