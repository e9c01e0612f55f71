/*
 * Drawer without arguments: BeforeDraw takes the render rectangle and Draw takes the clip
 * rectangle.
 */
using PaintDotNet.Rendering;
using System.Numerics;

namespace PaintDotNet.Direct2D1;

internal interface IDirect2DDrawer
    : IDirect2DDrawerBase
{
    void BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect);
    void Draw(IDeviceContext deviceContext, RectInt32 clipRect);
}
