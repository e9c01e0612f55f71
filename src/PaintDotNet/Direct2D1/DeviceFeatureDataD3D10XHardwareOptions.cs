using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents D3D10_X_HARDWARE_OPTIONS device feature support.
/// </summary>
/// <remarks>
/// <inheritdoc cref="NativeConstructs.D3D10_X_HARDWARE_OPTIONS"/>
/// </remarks>
public readonly unsafe struct DeviceFeatureDataD3D10XHardwareOptions : IDeviceFeatureData
{
    /// <summary>
    /// BOOL is stored rather than bool so this struct keeps the native four-byte layout of the
    /// feature structure. The public property converts the value to bool.
    /// </summary>
    private readonly BOOL computeShadersPlusRawAndStructuredBuffersViaShader4x;

    public static DeviceFeature Feature => DeviceFeature.D3D10XHardwareOptions;

    /// <summary>
    /// Indicates whether the implementation of compute shaders on feature level 
    /// 10 capable devices supports raw and structured buffers and 
    /// <c>UAVs</c> as typed formats.
    /// </summary>
    /// <remarks>
    /// <inheritdoc cref="NativeConstructs.D3D10_X_HARDWARE_OPTIONS"/>
    /// </remarks>
    public bool ComputeShadersPlusRawAndStructuredBuffersViaShader4x
        => computeShadersPlusRawAndStructuredBuffersViaShader4x;

    internal DeviceFeatureDataD3D10XHardwareOptions(bool computeShadersPlusRawAndStructuredBuffersViaShader4x)
    {
        this.computeShadersPlusRawAndStructuredBuffersViaShader4x = computeShadersPlusRawAndStructuredBuffersViaShader4x;
    }

    /// <summary>
    /// This empty implementation satisfies IInternalImpl. The interface is meant to be implemented
    /// only inside this assembly.
    /// </summary>
    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
