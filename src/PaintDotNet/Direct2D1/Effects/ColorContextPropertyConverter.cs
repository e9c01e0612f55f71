namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A colour context property: an object reference tagged as the ColorContext property type.
/// </summary>
internal sealed class ColorContextPropertyConverter
    : ObjectRefPropertyConverter<IDeviceColorContext>
{
    public static new EffectPropertyConverter<IDeviceColorContext> Instance => instance;

    private ColorContextPropertyConverter()
        : base(DeviceEffectPropertyType.ColorContext)
    {
    }

    private static readonly ColorContextPropertyConverter instance = new();
}
