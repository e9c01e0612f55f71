using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement;

// Members as forwarded by MemoryObjectProxy.cs.
/// <summary>
/// The root of the memory wrappers: a memory object is a reference-counted object reference, so
/// it can be proxied and disposed like any other.
/// </summary>
public interface IMemoryObject
    : IObjectRef
{
}
