using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The root of this generation's wrappers: every Direct2D object (factory, resource, sink) is a
    /// reference-counted object reference, so it can be proxied and disposed like any other.
    /// </summary>
    public interface IDirect2DObject
        : IObjectRef
    {
    }
}
