using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A typed handle to one property of an effect: its index in the storage it was made for, and
/// the converter between T and the stored bytes. It holds no value itself, so copies act on the
/// same property. A class, so that callers can set Value on the accessor a property returns, also
/// inside an object initializer (Radius = { Value = 5 }).
/// </summary>
[DebuggerDisplay("Index = {Index}, Type = {PropertyType}")]
public sealed class EffectPropertyAccessor<T>
    : IEffectPropertyAccessor<T>
{
    private readonly int index;
    private readonly IDeviceEffectProperties storage;
    private readonly EffectPropertyConverter<T> converter;
    private readonly EffectPropertyValueSpec? valueSpec;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal EffectPropertyAccessor(
        int index,
        IDeviceEffectProperties storage,
        EffectPropertyConverter<T> converter,
        EffectPropertyValueSpec? valueSpec)
    {
        this.index = index;
        this.storage = storage;
        this.converter = converter;
        this.valueSpec = valueSpec;
    }

    public int Index => this.index;

    public IDeviceEffectProperties Storage => this.storage;

    public DeviceEffectPropertyType PropertyType => this.converter.PropertyType;

    public Type ValueType => typeof(T);

    /// <summary>
    /// The default, minimum and maximum the effect declares for this property, or null.
    /// </summary>
    public EffectPropertyValueSpec? ValueSpec => this.valueSpec;

    internal EffectPropertyConverter<T> Converter => this.converter;

    EffectPropertyValueSpec IEffectPropertyAccessor.ValueSpec => this.valueSpec!;

    EffectPropertyConverter IEffectPropertyAccessor.Converter => this.converter;

    /// <summary>
    /// The property's name as the storage knows it, or null when it has none.
    /// </summary>
    public string? GetName()
    {
        return this.storage.TryGetPropertyName(this.index, out string? name) ? name : null;
    }

    /// <summary>
    /// The stored value, read and written through GetValue and SetValue.
    /// </summary>
    public T Value
    {
        get => GetValue();
        set => SetValue(in value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T GetValue()
    {
        return this.converter.GetValue(this.storage, this.index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValue(in T value)
    {
        this.converter.SetValue(this.storage, this.index, in value);
    }
}
