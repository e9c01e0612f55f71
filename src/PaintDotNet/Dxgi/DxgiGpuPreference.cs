/*
 * A hint for ordering adapters by GPU preference; UnspecifiedGpu is a second name with the value
 * of Unspecified.
 */
using DXGI_GPU_PREFERENCE = TerraFX.Interop.DirectX.DXGI_GPU_PREFERENCE;
using static TerraFX.Interop.DirectX.DXGI_GPU_PREFERENCE;

namespace PaintDotNet.Dxgi;

public enum DxgiGpuPreference
{
    Unspecified = DXGI_GPU_PREFERENCE_UNSPECIFIED,
    MinimumPower = DXGI_GPU_PREFERENCE_MINIMUM_POWER,
    HighPerformance = DXGI_GPU_PREFERENCE_HIGH_PERFORMANCE,
    UnspecifiedGpu = Unspecified,
};
