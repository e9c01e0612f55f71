/*
 * Drawer that takes per-draw arguments: BeforeDraw receives the render rectangle and Draw the clip
 * rectangle, and each also receives the TDrawArgs value.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

internal interface IDirect2DDrawer<TDrawArgs>
    : IDirect2DDrawerBase
{
    void BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect, TDrawArgs drawArgs);
    void Draw(IDeviceContext deviceContext, RectInt32 clipRect, TDrawArgs drawArgs);
}
