/*
 * Base brush on a device resource, with settable opacity and a Matrix3x2Float transform.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    [NativeInterfaceID("2cd906a8-12e2-11dc-9fed-001143a055f9")]
    public interface IBrush
        : IDeviceResource
    {
        float Opacity { get; set; }

        Matrix3x2Float Transform { get; set; }
    }
}
