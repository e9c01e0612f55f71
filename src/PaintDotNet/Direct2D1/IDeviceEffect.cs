/*
 * Declares the managed form of a Direct2D effect (ID2D1Effect), an image whose inputs can be
 * counted, resized, checked, read and set by index.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1Effect>]
public unsafe interface IDeviceEffect
    : IDeviceImage,
      IDeviceEffectProperties
{
    int InputCount { get; set; }

    bool IsInputSet(int index);

    IDeviceImage GetInput(int index);

    void SetInput(int index, IDeviceImage input, bool invalidate = true);
}
