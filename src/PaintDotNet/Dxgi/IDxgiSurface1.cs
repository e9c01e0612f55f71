using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// IDXGISurface1 allows Microsoft DirectX Graphics Infrastructure (DXGI) to render to an
    /// ID2D1RenderTarget object which, in turn, allows Microsoft Direct2D to render to a DXGI
    /// surface. For more info see Accessing Shared Surfaces with Microsoft DXGI.
    /// </summary>
    [NativeInterfaceID("4ae63092-6327-4c1b-80ae-bfe12ea32b86")]
    public interface IDxgiSurface1
        : IDxgiSurface
    {
        /// <summary>
        /// Returns a handle to a device context (HDC) that allows you to draw to a surface.
        /// </summary>
        /// <remarks>
        /// If Discard is TRUE , the application must make a full-surface update after the device
        /// context  is acquired, because the old surface content is undefined. The content might be
        /// discarded by the system as an optimization or because it was paged out. (For example, if
        /// the surface is in video memory and was preempted by another application, the content
        /// could be discarded or paged out.)
        /// </remarks>
        IntPtr GetDC(
            bool discard);

        /// <summary>
        /// Releases the device context (DC) that the GetDC method returned and allows Microsoft
        /// Direct3D to update the Microsoft DirectX Graphics Infrastructure (DXGI) surface.
        /// </summary>
        /// <param name="dirtyRect">
        /// The coordinates of the dirty rectangle which must be within a bitmap with the same
        /// dimension as the surface. The coordinates can also be NULL to indicate zero dirty
        /// rectangles.
        /// </param>
        void ReleaseDC(RectInt32? dirtyRect = null);
    }
}
