/*
 * Wraps a Direct2D command list: a recorded image that can be closed and streamed into a command
 * sink.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1CommandList>]
public interface ICommandList
    : IDeviceImage,
      IFactoryProperty,
      IInternalImpl
{
    void Close();
    void Stream(ICommandSink sink);
}
