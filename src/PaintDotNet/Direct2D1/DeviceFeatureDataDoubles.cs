using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents <c>D3D11_FEATURE_DATA_DOUBLES</c> device feature support.
/// </summary>
/// <remarks>
/// <inheritdoc cref="NativeConstructs.D3D11_FEATURE_DATA_DOUBLES"/>
/// </remarks>
public readonly unsafe struct DeviceFeatureDataDoubles : IDeviceFeatureData
{
    /// <summary>
    /// BOOL matches the native four-byte field layout. It is exposed as bool.
    /// </summary>
    private readonly BOOL doublePrecisionFloatShaderOps;

    public static DeviceFeature Feature => DeviceFeature.Doubles;

    /// <summary>
    /// Indicates whether the device driver supports double-precision floating-point shader operations.
    /// <see langword="true"/> if double-precision operations are supported;
    /// otherwise, <see langword="false"/>.
    /// </summary>
    /// <remarks>
    /// <inheritdoc cref="NativeConstructs.D3D11_FEATURE_DATA_DOUBLES"/>
    /// </remarks>
    public bool DoublePrecisionFloatShaderOps => doublePrecisionFloatShaderOps;

    internal DeviceFeatureDataDoubles(bool doublePrecisionFloatShaderOps)
    {
        this.doublePrecisionFloatShaderOps = doublePrecisionFloatShaderOps;
    }

    /// <summary>
    /// This empty method satisfies IInternalImpl, the same as in the other feature structs.
    /// </summary>
    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
