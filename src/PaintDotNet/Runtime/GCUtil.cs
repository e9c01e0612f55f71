namespace PaintDotNet.Runtime;

/// <summary>
/// Tells the garbage collector about native memory that managed objects keep alive (COM objects,
/// heap buffers, virtual memory), so that it collects them soon enough. Zero and negative amounts
/// are ignored, as the collector rejects them.
/// </summary>
public static class GCUtil
{
    public static void AddMemoryPressure(long bytesAllocated)
    {
        if (bytesAllocated > 0)
        {
            GC.AddMemoryPressure(bytesAllocated);
        }
    }

    public static void RemoveMemoryPressure(long bytesAllocated)
    {
        if (bytesAllocated > 0)
        {
            GC.RemoveMemoryPressure(bytesAllocated);
        }
    }
}
