
namespace PaintDotNet.Direct2D1;

/// <summary>
/// Wrapper for a Direct2D resource. It only exposes the factory that owns it.
/// </summary>
public interface IDirect2DResource
    : IFactoryProperty, IInternalImpl
{
}
