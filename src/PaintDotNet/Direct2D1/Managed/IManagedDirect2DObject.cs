using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Managed;

/// <summary>
/// Marks an object of the managed Direct2D backend, so that Direct2DBackend.IsManagedBackendObject
/// can tell it from one backed by native Direct2D.
/// </summary>
public interface IManagedDirect2DObject
    : IObjectRef
{
}
