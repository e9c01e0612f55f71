/*
 * Core composition device that creates visuals, rectangle clips, and fixed-size or virtual
 * surfaces with a DXGI format and alpha mode. Changes made through the created objects reach the
 * compositor when Commit runs, and WaitForCommitCompletion waits for that commit to be processed.
 * It derives from IObjectRef, not from ICompositionDevice.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionDevice2>]
    [PreferDerivedInterface<ICompositionDevice3>]
    internal interface ICompositionDevice2
        : IObjectRef
    {
        void Commit();

        void WaitForCommitCompletion();

        ICompositionVisual2 CreateVisual();

        ICompositionSurface CreateSurface(int width, int height, DxgiFormat pixelFormat, DxgiAlphaMode alphaMode);

        ICompositionVirtualSurface CreateVirtualSurface(int initialWidth, int initialHeight, DxgiFormat pixelFormat, DxgiAlphaMode alphaMode);

        ICompositionRectangleClip CreateRectangleClip();
    }
}
