/*
 * Base for the nodes of a transform graph; InputCount gives how many inputs a node accepts.
 */
using PaintDotNet.Interop;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("b2efe1e7-729f-4102-949f-505fa21bf666")]
    [CustomImplementationAllowed]
    public interface ITransformNode
        : IObjectRef
    {
        int InputCount { get; }
    }
}
