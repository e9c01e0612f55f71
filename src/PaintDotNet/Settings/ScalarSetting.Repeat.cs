using System;

namespace PaintDotNet.Settings;

/// <summary>
/// Base for settings whose values must lie in the inclusive range MinValue to MaxValue.
/// </summary>
internal abstract class ScalarSetting<TValue>
    : Setting<TValue>
    where TValue: struct, IComparable<TValue>
{
    private readonly TValue minValue;
    private readonly TValue maxValue;

    /// <summary>
    /// Gets the minimum value for this setting.
    /// </summary>
    /// <remarks>
    /// Can be less than zero.
    /// Must be less than or equal to <see cref="MaxValue"/>.
    /// </remarks>
    public TValue MinValue => minValue;

    /// <summary>
    /// Gets the maximum value for this setting.
    /// </summary>
    /// <remarks>
    /// Can be less than zero.
    /// Must be greater than or equal to <see cref="MinValue"/>.
    /// </remarks>
    public TValue MaxValue => maxValue;

    protected ScalarSetting(
        string path,
        SettingScope scope,
        TValue defaultValue,
        TValue minValue,
        TValue maxValue,
        SettingConverter<TValue> converter)
        : base(
            path,
            scope,
            defaultValue,
            converter)
    {
        // Equal min and max are allowed and admit only that one value; min above max throws.
        if (minValue.IsGreaterThan(maxValue) || maxValue.IsLessThan(minValue))
        {
            throw new ArgumentException("minValue must be less than or equal to maxValue");
        }

        this.minValue = minValue;
        this.maxValue = maxValue;
    }

    /// <summary>
    /// Same range rules as the other constructor, for a default value supplied lazily.
    /// </summary>
    protected ScalarSetting(
        string path,
        SettingScope scope,
        Lazy<object> defaultValueLazy,
        TValue minValue,
        TValue maxValue,
        SettingConverter<TValue> converter)
        : base(
            path,
            scope,
            defaultValueLazy,
            converter)
    {
        if (minValue.IsGreaterThan(maxValue) || maxValue.IsLessThan(minValue))
        {
            throw new ArgumentException("minValue must be less than or equal to maxValue");
        }

        this.minValue = minValue;
        this.maxValue = maxValue;
    }
    
    /// <summary>
    /// Both ends are inclusive: with MinValue 1 and MaxValue 10, values 1 and 10 pass while 0 and
    /// 11 fail.
    /// </summary>
    protected override bool OnValidateValueT(TValue potentialValue)
    {
        if (potentialValue.IsLessThan(minValue))
        {
            return false;
        }

        if (potentialValue.IsGreaterThan(maxValue))
        {
            return false;
        }

        return true;
    }
}
