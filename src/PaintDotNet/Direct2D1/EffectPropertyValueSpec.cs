namespace PaintDotNet.Direct2D1;

/// <summary>
/// The default value and optional range of a custom effect's property, written into the effect's
/// registration XML as its Default, Min and Max. A null part is left out of the XML.
/// </summary>
public sealed class EffectPropertyValueSpec
{
    public object? DefaultValue { get; }

    public object? MinValue { get; }

    public object? MaxValue { get; }

    public EffectPropertyValueSpec(object? defaultValue, object? minValue = null, object? maxValue = null)
    {
        this.DefaultValue = defaultValue;
        this.MinValue = minValue;
        this.MaxValue = maxValue;
    }
}
