/*
 * Members shared by both drawer forms: binding a device context, invalidating device resources,
 * and AfterDraw over the render rectangle.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

internal interface IDirect2DDrawerBase
{
    void InvalidateDeviceResources();
    void SetDeviceContext(IDeviceContext deviceContext);
    void AfterDraw(IDeviceContext deviceContext, RectInt32 renderRect);
}
