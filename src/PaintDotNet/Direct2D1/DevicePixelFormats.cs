using PaintDotNet.Direct2D;
using PaintDotNet.Dxgi;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides commonly used pixel formats.
/// </summary>
public static class DevicePixelFormats
{
    /// <summary>
    /// Specifies a pixel format that contains a single alpha channel. The only supported
    /// <see cref="DxgiFormat"/> is <see cref="DxgiFormat.A8_UNorm"/>.
    /// </summary>
    public static DevicePixelFormat Alpha8 => new(DxgiFormat.A8_UNorm, AlphaMode.Premultiplied);

    /// <summary>
    /// Specifies a pixel format where the color channels are ignored, and the alpha channel is
    /// presumed to have a value of 1 for every pixel. The only supported
    /// <see cref="DxgiFormat"/> is <see cref="DxgiFormat.B8G8R8A8_UNorm"/>; the alpha component is
    /// ignored.
    /// </summary>
    public static DevicePixelFormat Bgr32 => new(DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Ignore);

    /// <summary>
    /// Specifies a pixel format composed of three color channels (blue, green, and red) and one
    /// alpha channel. Each color channel value is scaled by the alpha channel value. The only
    /// supported <see cref="DxgiFormat"/> is <see cref="DxgiFormat.B8G8R8A8_UNorm"/>.
    /// </summary>
    public static DevicePixelFormat Pbgra32 => new(DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Premultiplied);

    /// <summary>
    /// Specifies a premultiplied alpha RGBA format consisting of four 16-bit unsigned integer
    /// values. The only supported <see cref="DxgiFormat"/> is
    /// <see cref="DxgiFormat.R16G16B16A16_UNorm"/>.
    /// </summary>
    public static DevicePixelFormat Prgba64 => new(DxgiFormat.R16G16B16A16_UNorm, AlphaMode.Premultiplied);

    /// <summary>
    /// Specifies a premultiplied alpha RGBA format consisting of four 16-bit floating point
    /// values. The only supported <see cref="DxgiFormat"/> is
    /// <see cref="DxgiFormat.R16G16B16A16_Float"/>.
    /// </summary>
    public static DevicePixelFormat Prgba64Half => new(DxgiFormat.R16G16B16A16_Float, AlphaMode.Premultiplied);

    /// <summary>
    /// Specifies a premultiplied alpha RGBA format consisting of four 32-bit floating point
    /// values. The only supported <see cref="DxgiFormat"/> is
    /// <see cref="DxgiFormat.R32G32B32A32_Float"/>.
    /// </summary>
    public static DevicePixelFormat Prgba128Float => new(DxgiFormat.R32G32B32A32_Float, AlphaMode.Premultiplied);

    /// <summary>
    /// Specifies an RGBA format consisting of four 16-bit unsigned integer values. The alpha
    /// channel value is ignored. The only supported <see cref="DxgiFormat"/> is
    /// <see cref="DxgiFormat.R16G16B16A16_UNorm"/>. The alpha component is ignored.
    /// </summary>
    public static DevicePixelFormat Rgb64 => new(DxgiFormat.R16G16B16A16_UNorm, AlphaMode.Ignore);

    /// <summary>
    /// Specifies an RGBA format consisting of four 16-bit floating point values. The alpha
    /// channel value is ignored. The only supported <see cref="DxgiFormat"/> is
    /// <see cref="DxgiFormat.R16G16B16A16_Float"/>. The alpha component is ignored.
    /// </summary>
    public static DevicePixelFormat Rgb64Half => new(DxgiFormat.R16G16B16A16_Float, AlphaMode.Ignore);

    /// <summary>
    /// Specifies an RGBA format consisting of four 32-bit floating point values. The alpha
    /// channel value is ignored. The only supported <see cref="DxgiFormat"/> is
    /// <see cref="DxgiFormat.R32G32B32A32_Float"/>. The alpha component is ignored.
    /// </summary>
    public static DevicePixelFormat Rgb128Float => new(DxgiFormat.R32G32B32A32_Float, AlphaMode.Ignore);

    /// <summary>
    /// Specifies an invalid pixel format. The only way to create a render target with an unknown
    /// format type is to pass <see langword="null" /> to
    /// <see cref="IDirect2DFactory.CreateBitmapDeviceContext"/> for the <c>renderingMode</c>
    /// parameter.
    /// </summary>
    public static DevicePixelFormat Unknown => new(DxgiFormat.Unknown, AlphaMode.Unknown);
}
