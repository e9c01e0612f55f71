using DXGI_SCALING = TerraFX.Interop.DirectX.DXGI_SCALING;
using static TerraFX.Interop.DirectX.DXGI_SCALING;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Flip-model swap chains do not support Stretch together with composition; None keeps one-to-one
/// pixels.
/// </summary>
internal enum DxgiScaling
{
    /// <summary> Directs DXGI to make the back-buffer contents scale to fit the presentation target size. </summary>
    Stretch = DXGI_SCALING_STRETCH,

    /// <summary> Directs DXGI to make the back-buffer contents appear without any scaling when the presentation target size is not equal to the back-buffer size.
    /// The top edges of the back buffer and presentation target are aligned together.
    /// If the WS_EX_LAYOUTRTL style is associated with <see cref="IDxgiSwapChain1"/>, the right edges of the back buffer and presentation target are aligned together. </summary>
    None = DXGI_SCALING_NONE,

    /// <summary> Directs DXGI to make the back-buffer contents scale to fit the presentation target size, while preserving the aspect ratio of the back-buffer.
    /// If the scaled back-buffer does not fill the presentation area, it will be centered with black borders. </summary>
    AspectRatioStretch = DXGI_SCALING_ASPECT_RATIO_STRETCH
}
