/*
 * Turns alpha-only renderers into surfaces and reads single pixels from them. ToSurfaceRef
 * allocates a surface of the renderer's size and renders into it; the bounded form clips the
 * renderer first. GetPointSlow reads a surface directly and otherwise renders a one-pixel tile.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;

namespace PaintDotNet.Rendering
{
    public static class RendererAlpha8Extensions
    {
        public static ISurface<ColorAlpha8> ToSurface(this IRenderer<ColorAlpha8> renderer)
        {
            return ToSurfaceRef(renderer);
        }

        internal static ISurfaceRef<ColorAlpha8> ToSurfaceRef(this IRenderer<ColorAlpha8> renderer)
        {
            // Zero fill is skipped because the surface's contents come from Render.
            var surfaceRef = SurfaceAllocator.Alpha8.Allocate<ColorAlpha8>(renderer.Size(), AllocationOptions.ZeroFillNotRequired);
            renderer.Render(surfaceRef);
            return surfaceRef;
        }

        public static ISurface<ColorAlpha8> ToSurface(this IRenderer<ColorAlpha8> renderer, RectInt32 bounds)
        {
            return ToSurfaceRef(renderer, bounds);
        }

        internal static ISurfaceRef<ColorAlpha8> ToSurfaceRef(this IRenderer<ColorAlpha8> renderer, RectInt32 bounds)
        {
            return renderer.Clip(bounds).ToSurfaceRef();
        }

        public static ColorAlpha8 GetPointSlow(this IRenderer<ColorAlpha8> renderer, Point2Int32 pt)
        {
            return renderer.GetPointSlow(pt.x, pt.y);
        }

        public static unsafe ColorAlpha8 GetPointSlow(this IRenderer<ColorAlpha8> renderer, int x, int y)
        {
            Validate.IsNotNull(renderer, nameof(renderer));

            if (renderer is ISurface<ColorAlpha8> surface)
            {
                return surface.GetPoint(x, y);
            }
            else
            {
                // Rendering a 1 by 1 rectangle at (x, y) gives a tile whose first pixel, at Scan0,
                // is the requested value; the using block disposes the temporary surface.
                using (var tmpSurface = renderer.UseTileOrToSurface(new RectInt32(x, y, 1, 1)))
                {
                    ColorAlpha8* pColor = (ColorAlpha8*)tmpSurface.Scan0;
                    return *pColor;
                }
            }
        }
    }
}
