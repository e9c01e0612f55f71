namespace PaintDotNet.Direct2D1;

/// <summary>
/// The least Direct3D feature level that a hardware device context needs; the values are those of
/// <c>D2D1_FEATURE_LEVEL</c>.
/// </summary>
public enum DeviceFeatureLevel
{
    Default = 0,
    Level9 = 0x9100,
    Level10 = 0xA000,
}
