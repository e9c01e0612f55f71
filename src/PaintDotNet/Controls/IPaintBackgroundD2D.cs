/*
 * Paints a control background into a Direct2D drawing context, limited to an integer clip
 * rectangle.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Controls
{
    internal interface IPaintBackgroundD2D
    {
        void PaintBackground(IDrawingContext g, RectInt32 clipRect);
    }
}
