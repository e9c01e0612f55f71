/*
 * Base of the Direct2D brush wrappers, giving opacity and a brush-space transform; IBitmapBrush
 * derives from it, and the attributes list solid-color, bitmap, gradient and image brushes as
 * preferred derived types.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1Brush>]
[PreferDerivedInterface<ISolidColorBrush>]
[PreferDerivedInterface<IBitmapBrush>]
[PreferDerivedInterface<IGradientBrush>]
[PreferDerivedInterface<IImageBrush>]
public interface IDeviceBrush
    : IDirect2DResource,
      IFactoryProperty,
      IInternalImpl
{
    float Opacity { get; set; }
    Matrix3x2Float Transform { get; set; }
}
