
namespace PaintDotNet.Direct2D1;

/// <summary>
/// Forwards the Factory members of an IResource to InnerRef.
/// </summary>
public interface IResource
    : IFactoryProperty
{
    IDirect2DFactory1 Factory { get; }
}
