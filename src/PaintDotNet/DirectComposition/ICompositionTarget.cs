/*
 * Binds a visual tree to its host: SetRoot sets the visual that the target shows.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionTarget>]
    internal interface ICompositionTarget
        : IObjectRef
    {
        void SetRoot(ICompositionVisual visual);
    }
}
