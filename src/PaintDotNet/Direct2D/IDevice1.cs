/*
 * Extends IDevice with a RenderingPriority that can be both read and set.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    [NativeInterfaceID("d21768e1-23a4-4823-a14b-7c3eba85d658")]
    public interface IDevice1
        : IDevice
    {
        RenderingPriority RenderingPriority { get; set; }
    }
}
