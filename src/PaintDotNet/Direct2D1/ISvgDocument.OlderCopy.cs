/*
 * Declares an SVG document that holds a tree of elements under one root, with a viewport size and
 * lookup of an element by its id.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("86b88e4d-afa4-4d7b-88e4-68a51c4a0aec")]
    public interface ISvgDocument : IResource
    {
        SizeFloat ViewportSize { get; set; }

        ISvgElement GetRoot();

        void SetRoot([Optional] ISvgElement? root);

        ISvgElement FindElementByID(string id);
    }
}
