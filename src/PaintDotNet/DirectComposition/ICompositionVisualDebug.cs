/*
 * Debug visual that toggles diagnostic overlays in Enable and Disable pairs: a heat map tinted
 * with the given color, and a display of redraw regions.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionVisualDebug>]
    [PreferDerivedInterface<ICompositionVisual3>]
    internal interface ICompositionVisualDebug
        : ICompositionVisual2
    {
        void EnableHeatMap(ColorRgba128Float color);

        void DisableHeatMap();

        void EnableRedrawRegions();

        void DisableRedrawRegions();
    }
}
