using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDeviceProxy.cs; Factory and GetFactory come from IFactoryProperty.

/// <summary>
/// A Direct2D device: the GPU (or WARP) device that device contexts draw with and that owns their
/// resources.
/// </summary>
[NativeInterface<ID2D1Device>]
public interface IDevice
    : IDirect2DResource
{
    /// <summary>
    /// The DXGI device this device was created on. Internal, as the DXGI device wrapper is.
    /// </summary>
    internal Dxgi.IDxgiDevice DxgiDevice { get; }

    /// <summary>
    /// The most texture memory, in bytes, that Direct2D keeps cached for this device.
    /// </summary>
    long MaximumTextureMemory { get; set; }

    RenderingPriority RenderingPriority { get; set; }

    /// <summary>
    /// Releases the cached resources that have gone unused for at least the given time.
    /// </summary>
    void ClearResources(int millisecondsSinceUse = default);

    IDeviceContext CreateDeviceContext(DeviceContextOptions options = DeviceContextOptions.EnableMultithreadedOptimizations);
}
