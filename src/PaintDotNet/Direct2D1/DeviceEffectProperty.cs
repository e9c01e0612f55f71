namespace PaintDotNet.Direct2D1;

/// <summary>
/// The system properties that every Direct2D effect has beside its own (D2D1_PROPERTY, d2d1_1.h),
/// read by index through <see cref="DeviceEffectPropertiesExtensions"/>.
/// </summary>
public enum DeviceEffectProperty : uint
{
    DisplayName = 0x80000001,
    Author = 0x80000002,
    Category = 0x80000003,
    Description = 0x80000004
}
