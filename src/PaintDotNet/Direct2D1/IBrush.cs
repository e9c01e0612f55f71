#nullable enable

using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// A device-dependent resource that is an implementation of a brush object.
    /// </summary>
    [NativeInterfaceID("2cd906a8-12e2-11dc-9fed-001143a055f9")]
    public interface IBrush
        : IResource
    {
        /// <summary>
        /// Multiplied into every painted pixel: 0 is fully transparent and 1 leaves the brush
        /// unchanged.
        /// </summary>
        float Opacity { get; set; }

        Matrix3x2Float Transform { get; set; }
    }
}
