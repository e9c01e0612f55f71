/*
 * Drawing state block holding a description and an optional text rendering params object.
 * PreferDerivedInterface names IDrawingStateBlock1.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("28506e39-ebf6-46a1-bb47-fd85565ab957")]
    [PreferDerivedInterface(typeof(IDrawingStateBlock1))]
    public interface IDrawingStateBlock
        : IResource
    {
        DrawingStateDescription Description { get; set; }

        ITextRenderingParams? GetTextRenderingParams();
        /// <summary>
        /// The argument is optional and nullable, so the params can be cleared.
        /// </summary>
        void SetTextRenderingParams([Optional] ITextRenderingParams? value);
    }
}
