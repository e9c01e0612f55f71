/*
 * Has the same mask members as ISelectionMaskBitmaps, but each mask is returned as a device image.
 * It adds InvalidateDeviceResources for dropping device-side resources.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas;

internal interface ISelectionMaskImages
    : IObjectRef
{
    SelectionRenderParameters RenderParameters { get; }

    RectDouble CanvasBounds { get; }

    int DashedOutlineMaskCount { get; }

    void InvalidateDeviceResources();

    IDeviceImage GetInteriorMask();

    IDeviceImage GetSolidOutlineMask();

    IDeviceImage GetDashedOutlineMask(int index);
}
