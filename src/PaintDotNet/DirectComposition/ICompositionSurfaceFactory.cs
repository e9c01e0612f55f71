using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// The wrapper of the native IDCompositionSurfaceFactory; it adds no members of its own.
public interface ICompositionSurfaceFactory
    : IObjectRef
{
}
