/*
 * Reads and writes a String effect property through the storage's string getter and setter, using
 * one shared instance that the static field at the end creates.
 */
namespace PaintDotNet.Direct2D1.Effects;

internal sealed class StringPropertyConverter
    : EffectPropertyConverter<string>
{
    public static EffectPropertyConverter<string> Instance => instance;

    private StringPropertyConverter()
        : base(DeviceEffectPropertyType.String)
    {
    }

    public override string GetValue(IDeviceEffectProperties storage, int index)
    {
        return storage.GetValueString(index);
    }

    public override void SetValue(IDeviceEffectProperties storage, int index, in string value)
    {
        storage.SetValue(index, value);
    }

    private static readonly StringPropertyConverter instance = new();
}
