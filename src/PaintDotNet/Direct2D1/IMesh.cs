/*
 * Declares a triangle mesh resource; Open returns the tessellation sink that receives its
 * triangles.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906c2-12e2-11dc-9fed-001143a055f9")]
    public interface IMesh
        : IResource
    {
        ITessellationSink Open();
    }
}
