namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D stores a bool property as a 32-bit BOOL: 0 is false, anything else true.
/// </summary>
internal sealed class BooleanPropertyConverter
    : EffectPropertyConverter<bool>
{
    public static EffectPropertyConverter<bool> Instance => instance;

    private BooleanPropertyConverter()
        : base(DeviceEffectPropertyType.Boolean)
    {
    }

    public override bool GetValue(IDeviceEffectProperties storage, int index)
    {
        return BoolAsInt32.Instance.GetValue(storage, index) != 0;
    }

    public override void SetValue(IDeviceEffectProperties storage, int index, in bool value)
    {
        BoolAsInt32.Instance.SetValue(storage, index, value ? 1 : 0);
    }

    private static readonly BooleanPropertyConverter instance = new();

    /// <summary>
    /// The stored form, tagged as a bool property.
    /// </summary>
    private sealed class BoolAsInt32
        : BlitValuePropertyConverter<int>
    {
        public static readonly BoolAsInt32 Instance = new();

        private BoolAsInt32()
            : base(DeviceEffectPropertyType.Boolean)
        {
        }
    }
}
