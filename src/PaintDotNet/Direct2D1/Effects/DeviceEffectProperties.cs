using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The typed property set of an effect. A derived class names the effect (ClassID) and declares
/// one accessor property per input and per effect property; the accessors act on the storage this
/// set is bound to: the native effect for the effect's user, or a custom effect's own property
/// storage inside its implementation.
/// </summary>
public abstract class DeviceEffectProperties
{
    private IDeviceEffectFactory? factory;
    private IDeviceEffectProperties? storage;

    protected DeviceEffectProperties()
    {
    }

    /// <summary>
    /// The class ID of the effect these properties belong to.
    /// </summary>
    protected abstract DeviceEffectID ClassID { get; }

    internal DeviceEffectID EffectID => this.ClassID;

    /// <summary>
    /// Null until the set is bound. Accessors made before binding carry a null storage.
    /// </summary>
    public IDeviceEffectProperties Storage => this.storage!;

    internal IDeviceEffectFactory? Factory => this.factory;

    /// <summary>
    /// Binds the set to its storage, once; a second call throws.
    /// </summary>
    internal void BindToStorage(IDeviceEffectFactory? factory, IDeviceEffectProperties storage)
    {
        ArgumentNullException.ThrowIfNull(storage);

        if (this.storage is not null)
        {
            throw new InvalidOperationException("the properties are already bound to a storage");
        }

        this.factory = factory;
        this.storage = storage;
    }

    // The system properties of every effect. Their indices have the high bit set, so they are
    // negative as ints, and a custom effect's registration skips them.

    public EffectPropertyAccessor<bool> Cached => CreateBooleanPropertyAccessor(unchecked((int)0x80000006));

    public EffectPropertyAccessor<BufferPrecision> Precision => CreateEnumPropertyAccessor<BufferPrecision>(unchecked((int)0x80000007));

    /// <summary>
    /// The native value is unsigned; it is read as an int.
    /// </summary>
    public EffectPropertyAccessor<int> MinInputs => CreatePropertyAccessor(unchecked((int)0x80000008), Int32AsUInt32PropertyConverter.Instance);

    public EffectPropertyAccessor<int> MaxInputs => CreatePropertyAccessor(unchecked((int)0x80000009), Int32AsUInt32PropertyConverter.Instance);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected internal EffectInputAccessor CreateInputAccessor(int index)
    {
        return new EffectInputAccessor(index, this.factory!, this.Storage);
    }

    /// <summary>
    /// The form of the callers that name the index inputIndex. It is taken 'in' so that a call
    /// that passes the index by position keeps to the form above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected internal EffectInputAccessor CreateInputAccessor(in int inputIndex)
    {
        return CreateInputAccessor(index: inputIndex);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private protected EffectPropertyAccessor<T> CreatePropertyAccessor<T>(
        int index,
        EffectPropertyConverter<T> converter,
        EffectPropertyValueSpec? valueSpec = null)
    {
        return EffectPropertyAccessor.Create(index, this.Storage, converter, valueSpec);
    }

    protected internal EffectPropertyAccessor<TEnum> CreateEnumPropertyAccessor<TEnum>(int index, EffectPropertyValueSpec? valueSpec = null)
        where TEnum : unmanaged, Enum
    {
        return CreatePropertyAccessor(index, EnumPropertyConverter<TEnum>.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<float> CreateFloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, FloatPropertyConverter.Instance, valueSpec);
    }

    // The same accessors for callers that pass their static spec with 'in'.
    protected internal EffectPropertyAccessor<TEnum> CreateEnumPropertyAccessor<TEnum>(int index, in EffectPropertyValueSpec valueSpec)
        where TEnum : unmanaged, Enum
    {
        return CreatePropertyAccessor(index, EnumPropertyConverter<TEnum>.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<float> CreateFloatPropertyAccessor(int index, in EffectPropertyValueSpec valueSpec)
    {
        return CreatePropertyAccessor(index, FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<bool> CreateBooleanPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, BooleanPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<int> CreateInt32PropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, Int32PropertyConverter.Instance, valueSpec);
    }

    /// <summary>
    /// An int stored as the effect's unsigned 32-bit property.
    /// </summary>
    protected internal EffectPropertyAccessor<int> CreateInt32AsUInt32PropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, Int32AsUInt32PropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<uint> CreateUInt32PropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, UInt32PropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<Vector2Float> CreateVector2FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, Vector2FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<Vector4Float> CreateVector4FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, Vector4FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<Matrix4x4Float> CreateMatrix4x4FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, Matrix4x4FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<Point2Float> CreatePoint2FloatAsVector2FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, Point2FloatAsVector2FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<SizeFloat> CreateSizeFloatAsVector2FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, SizeFloatAsVector2FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<RectFloat> CreateRectFloatAsVector4FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, RectFloatAsVector4FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<ColorRgb96Float> CreateColorRgb96FloatAsVector3FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, ColorRgb96FloatAsVector3FloatPropertyConverter.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<ColorRgba128Float> CreateColorRgba128FloatAsVector4FloatPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor(index, ColorRgba128FloatAsVector4FloatPropertyConverter.Instance, valueSpec);
    }

    /// <summary>
    /// A value of any unmanaged type, stored as a blob of its bytes.
    /// </summary>
    protected internal EffectPropertyAccessor<T> CreateValueAsBlobPropertyAccessor<T>(int index, EffectPropertyValueSpec? valueSpec = null)
        where T : unmanaged
    {
        return CreatePropertyAccessor(index, ValueAsBlobPropertyConverter<T>.Instance, valueSpec);
    }

    /// <summary>
    /// A list of unmanaged values, stored as a blob of their bytes.
    /// </summary>
    protected internal EffectPropertyAccessor<IReadOnlyList<T>> CreateReadOnlyListAsBlobPropertyAccessor<T>(int index, EffectPropertyValueSpec? valueSpec = null)
        where T : unmanaged
    {
        return CreatePropertyAccessor(index, ReadOnlyListAsBlobPropertyConverter<T>.Instance, valueSpec);
    }

    protected internal EffectPropertyAccessor<IDeviceColorContext?> CreateColorContextPropertyAccessor(int index, EffectPropertyValueSpec? valueSpec = null)
    {
        return CreatePropertyAccessor<IDeviceColorContext?>(index, ColorContextPropertyConverter.Instance!, valueSpec);
    }

    protected internal EffectPropertyAccessor<T> CreateObjectRefPropertyAccessor<T>(int index, EffectPropertyValueSpec? valueSpec = null)
        where T : class, PaintDotNet.ComponentModel.IObjectRef
    {
        return CreatePropertyAccessor(index, ObjectRefPropertyConverter<T>.Instance, valueSpec);
    }
}
