/*
 * 8-bit alpha masks for a rendered selection: one interior mask, one solid outline mask, and
 * DashedOutlineMaskCount dashed outline masks chosen by index. All of them belong to the stated
 * render parameters and canvas bounds.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas;

internal interface ISelectionMaskBitmaps
    : IObjectRef
{
    SelectionRenderParameters RenderParameters { get; }

    RectDouble CanvasBounds { get; }

    int DashedOutlineMaskCount { get; }

    IBitmap<ColorAlpha8> GetInteriorMask();

    IBitmap<ColorAlpha8> GetSolidOutlineMask();

    IBitmap<ColorAlpha8> GetDashedOutlineMask(int index);
}
