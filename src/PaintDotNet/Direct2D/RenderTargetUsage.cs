using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies how intermediate target surfaces will be managed and maintained by the render
    /// target.
    /// </summary>
    [Flags]
    public enum RenderTargetUsage
    {
        /// <summary>
        /// Intermediate surfaces are not allocated and maintained with respect to what is enabled.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Specifies that the implementation should force any back buffer created using
        /// RemoteBitmap to be marshaled as an in-memory bitmap instead of an ID3D10Texture1
        /// shared with the client process. This may yield better remoting performance if the
        /// bitmap is updated frequently.
        /// </summary>
        ForceBitmapRemoting = 0x00000001,

        /// <summary>
        /// Specifies that the render target will be used by GDI.
        /// </summary>
        GdiCompatible = 0x00000002,
    }
}
