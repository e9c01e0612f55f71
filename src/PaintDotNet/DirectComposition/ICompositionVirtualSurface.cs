/*
 * Surface whose size can change after creation: Resize sets new dimensions, and Trim keeps only
 * the listed rectangles of content.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionVirtualSurface>]
    internal interface ICompositionVirtualSurface
        : ICompositionSurface
    {
        void Resize(int width, int height);

        void Trim(ReadOnlySpan<RectInt32> rectangles);
    }
}
