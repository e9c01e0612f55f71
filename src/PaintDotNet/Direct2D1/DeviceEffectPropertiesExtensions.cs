/*
 * Wraps IDeviceEffectProperties in convenience overloads that read and write effect properties by
 * index or by name. The overloads check that properties is not null, either themselves or through
 * the overload they call, and then forward to an interface member, which does the real lookup,
 * size checking and error reporting. Generic TIndex overloads reinterpret an int-sized unmanaged
 * value, such as an int-backed enum, as the int index through AsIndex and AsTIndex. Try variants
 * report a miss as false or null, while Get variants throw NoSubPropertiesException or
 * InvalidPropertyException. Value overloads default the property type to Unknown, move bool as a
 * 4-byte BOOL, and move strings as null-terminated char data whose length comes from GetValueSize.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Defines extension methods for <see cref="IDeviceEffectProperties"/>.
/// </summary>
public static class DeviceEffectPropertiesExtensions
{
    /// <summary>
    /// Reinterprets the bits of an unmanaged value as the int index the interface expects.
    /// Unsafe.BitCast throws NotSupportedException when the sizes differ, so a byte-sized or
    /// long-sized index type compiles but fails at run time. For example, an int-backed enum member
    /// with value 3 becomes index 3.
    /// </summary>
    private static int AsIndex<T>(T index)
        where T : unmanaged => Unsafe.BitCast<T, int>(index);

    /// <summary>
    /// Inverse of AsIndex with the same size rule, turning an int from the interface back into
    /// TIndex. No range check is made, so an int that matches no enum member still yields a TIndex
    /// holding that number.
    /// </summary>
    private static T AsTIndex<T>(int index)
        where T : unmanaged => Unsafe.BitCast<int, T>(index);

    /// <summary>
    /// Gets the sub-properties of the effect/transform at the specified index.
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    /// <param name="properties"></param>
    /// <param name="index"></param>
    /// <param name="subProperties">
    /// When this method returns, the <see cref="IDeviceEffectProperties"/> of 
    /// the types's subproperties. If the type does not have properties, this is <see langword="null" />.
    /// </param>
    /// <returns><see langword="true"/> if the type has properties.</returns>
    public static bool TryGetSubProperties<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        [NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // The generic index is only reinterpreted here. Whether it is in range, and whether that
        // entry has sub-properties, is decided by the interface implementation.
        return properties.TryGetSubProperties(AsIndex(index), out subProperties);
    }

    /// <summary>
    /// Collapses the bool-and-out pattern into a nullable result, so null stands for "no
    /// sub-properties at this index" and the caller needs no out variable.
    /// </summary>
    public static IDeviceEffectProperties? TryGetSubProperties(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        return properties.TryGetSubProperties(index, out var subProperties)
            ? subProperties
            : null;
    }

    public static IDeviceEffectProperties? TryGetSubProperties<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        // Has no null check of its own; the int overload it calls validates properties.
        return TryGetSubProperties(properties, AsIndex(index));
    }

    public static IDeviceEffectProperties GetSubProperties(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        // A miss becomes NoSubPropertiesException whose message carries the index, so index 5
        // gives "index #5".
        return properties.TryGetSubProperties(index, out var subProperties)
            ? subProperties
            : throw new NoSubPropertiesException($"index #{index}");
    }

    public static IDeviceEffectProperties GetSubProperties<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return GetSubProperties(properties, AsIndex(index));
    }

    public static bool TryGetPropertyName<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        [NotNullWhen(true)] out string? name)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // Same reinterpretation as for sub-properties; name is only meaningful when the call
        // returns true.
        return properties.TryGetPropertyName(AsIndex(index), out name);
    }

    public static string? TryGetPropertyName(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        // Null here means the interface reported no name for this index.
        return properties.TryGetPropertyName(index, out var name)
            ? name
            : null;
    }

    public static string? TryGetPropertyName<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return TryGetPropertyName(properties, AsIndex(index));
    }

    public static string GetPropertyName(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        // A miss becomes InvalidPropertyException with a message like "index #2".
        return properties.TryGetPropertyName(index, out var name)
            ? name
            : throw new InvalidPropertyException($"index #{index}");
    }

    public static string GetPropertyName<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return GetPropertyName(properties, AsIndex(index));
    }

    /// <summary>
    /// Gets the index of a property by name.
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    /// <param name="properties"></param>
    /// <param name="name"></param>
    /// <param name="index">
    /// When this method returns, the index of the property by name.
    /// </param>
    /// <returns><see langword="true"/> if the property was found.</returns>
    public static bool TryGetPropertyIndex<TIndex>(
        this IDeviceEffectProperties properties,
        string name,
        out TIndex index)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // The interface always reports the index as an int, whatever TIndex the caller wants.
        bool result = properties.TryGetPropertyIndex(name, out int intIndex);
        // The out value is converted from whatever the interface wrote, even when result is false,
        // so callers must check the returned bool before trusting index.
        index = AsTIndex<TIndex>(intIndex);

        return result;
    }

    public static int? TryGetPropertyIndex(
        this IDeviceEffectProperties properties,
        string name)
    {
        Validate.IsNotNull(properties);

        return properties.TryGetPropertyIndex(name, out var result)
            ? result
            : null;
    }

    public static TIndex? TryGetPropertyIndex<TIndex>(
        this IDeviceEffectProperties properties,
        string name)
        where TIndex : unmanaged
    {
        // This call binds to the generic out overload with TIndex inferred as int, so the value
        // passes through AsTIndex unchanged before being reinterpreted as the caller's TIndex; a
        // miss gives null.
        return TryGetPropertyIndex(properties, name, out int result)
            ? AsTIndex<TIndex>(result)
            : null;
    }

    public static int GetPropertyIndex(
        this IDeviceEffectProperties properties,
        string name)
    {
        // An unknown name throws InvalidPropertyException with the name itself as the message. The
        // null check on properties happens inside the generic Try overload this calls.
        return TryGetPropertyIndex(properties, name, out int result)
            ? result
            : throw new InvalidPropertyException(name);
    }

    public static TIndex GetPropertyIndex<TIndex>(
        this IDeviceEffectProperties properties,
        string name)
        where TIndex : unmanaged
    {
        // Looks the name up as an int and then reinterprets it, so TIndex must be int-sized for
        // the conversion to succeed.
        return AsTIndex<TIndex>(GetPropertyIndex(properties, name));
    }

    public static void GetPropertyIndex(
        this IDeviceEffectProperties properties,
        string name,
        out int index)
    {
        // Same lookup as the returning form, delivered through an out parameter; a missing name
        // throws before index is assigned.
        index = GetPropertyIndex(properties, name);
    }

    public static void GetPropertyIndex<TIndex>(
        this IDeviceEffectProperties properties,
        string name,
        out TIndex index)
        where TIndex : unmanaged
    {
        // Converts the resolved int into the caller's TIndex, for example an enum, under the same
        // size rule as AsTIndex.
        index = AsTIndex<TIndex>(GetPropertyIndex(properties, name));
    }

    public static bool TryGetPropertyType<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        out DeviceEffectPropertyType type)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // Only reinterprets the index; the type lookup and its failure case belong to the
        // interface.
        return properties.TryGetPropertyType(AsIndex(index), out type);
    }

    public static DeviceEffectPropertyType? TryGetPropertyType(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        return properties.TryGetPropertyType(index, out var type)
            ? type
            : null;
    }

    public static DeviceEffectPropertyType? TryGetPropertyType<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return TryGetPropertyType(properties, AsIndex(index));
    }

    public static DeviceEffectPropertyType GetPropertyType(
        this IDeviceEffectProperties properties,
        int index)
    {
        // Built on the nullable Try form: a null result means the interface reported no such
        // property, and it is turned into InvalidPropertyException naming the index.
        DeviceEffectPropertyType? result = TryGetPropertyType(properties, index);
        if (!result.HasValue)
        {
            throw new InvalidPropertyException($"index #{index}");
        }

        return result.Value;
    }

    public static DeviceEffectPropertyType GetPropertyType<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return GetPropertyType(properties, AsIndex(index));
    }

    public static bool TryGetValueSize<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        out int size)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // The size is reported in bytes, which GetValueString relies on when it halves the size
        // into a character count.
        return properties.TryGetValueSize(AsIndex(index), out size);
    }

    public static int? TryGetValueSize(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        // Null means the interface did not report a size for this index.
        return properties.TryGetValueSize(index, out var size)
            ? size
            : null;
    }

    public static int? TryGetValueSize<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return TryGetValueSize(properties, AsIndex(index));
    }

    public static int GetValueSize(
        this IDeviceEffectProperties properties,
        int index)
    {
        Validate.IsNotNull(properties);

        // A miss throws InvalidPropertyException with an "index #n" message instead of returning a
        // size.
        return properties.TryGetValueSize(index, out var size)
            ? size
            : throw new InvalidPropertyException($"index #{index}");
    }

    public static int GetValueSize<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return GetValueSize(properties, AsIndex(index));
    }

    public static IObjectRef GetValueRef(
        this IDeviceEffectProperties properties,
        int index,
        Type interfaceType)
    {
        // Passes Unknown as the property type and hands interfaceType through unchanged. The typed
        // overloads below pass typeof(T) here and cast the result to T.
        Validate.IsNotNull(properties);

        return properties.GetValueRef(
            index,
            DeviceEffectPropertyType.Unknown,
            interfaceType);
    }

    public static IObjectRef GetValueRef<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        Type interfaceType)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // Like the int overload, but the caller chooses the property type and the index is
        // reinterpreted from TIndex first.
        return properties.GetValueRef(
            AsIndex(index),
            type,
            interfaceType);
    }

    public static IObjectRef GetValueRef<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        Type interfaceType)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        return properties.GetValueRef(
            AsIndex(index),
            DeviceEffectPropertyType.Unknown,
            interfaceType);
    }

    public static T GetValueRef<T>(
        this IDeviceEffectProperties properties,
        int index,
        DeviceEffectPropertyType type)
        where T : class, IObjectRef
    {
        Validate.IsNotNull(properties);

        // The explicit cast throws InvalidCastException if the implementation returns an object
        // that is not a T.
        return (T)properties.GetValueRef(
            index,
            type,
            typeof(T));
    }

    public static IObjectRef GetValueRef(
        this IDeviceEffectProperties properties,
        int index)
    {
        // Routes through GetValueRef<T> with T set to IObjectRef, so the interface is asked for
        // the base interface type and the cast succeeds for any object it returns.
        return GetValueRef<IObjectRef>(properties, index);
    }

    public static T GetValueRef<T>(
        this IDeviceEffectProperties properties,
        int index)
        where T : class, IObjectRef
    {
        Validate.IsNotNull(properties);

        // Same as the typed overload above, with the property type left as Unknown.
        return (T)properties.GetValueRef(
            index,
            DeviceEffectPropertyType.Unknown,
            typeof(T));
    }

    public static void GetValueRef<T>(
        this IDeviceEffectProperties properties,
        int index,
        DeviceEffectPropertyType type,
        out T? valueRef)
        where T : class, IObjectRef
    {
        // Out-parameter form of the typed read; a failed cast or lookup throws before valueRef is
        // assigned.
        valueRef = GetValueRef<T>(properties, index, type);
    }

    public static void GetValueRef<T>(
        this IDeviceEffectProperties properties,
        int index,
        out T? valueRef)
        where T : class, IObjectRef
    {
        valueRef = GetValueRef<T>(properties, index, DeviceEffectPropertyType.Unknown);
    }

    public static void GetValueRef<TIndex, T>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        out T? valueRef)
        where TIndex : unmanaged
        where T : class, IObjectRef
    {
        // Reinterprets the index and then delegates to the int out overload, which validates and
        // casts.
        GetValueRef(properties, AsIndex(index), type, out valueRef);
    }

    public static void GetValueRef<TIndex, T>(
        this IDeviceEffectProperties properties,
        TIndex index,
        out T? valueRef)
        where TIndex : unmanaged
        where T : class, IObjectRef
    {
        GetValueRef(properties, AsIndex(index), DeviceEffectPropertyType.Unknown, out valueRef);
    }

    public static T GetValueRefByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        DeviceEffectPropertyType type)
        where T : class, IObjectRef
    {
        Validate.IsNotNull(properties);

        // Name-based form of the typed reference read; the cast to T fails in the same way if the
        // returned object is not a T.
        return (T)properties.GetValueRefByName(
            name,
            type,
            typeof(T));
    }

    public static T GetValueRefByName<T>(
        this IDeviceEffectProperties properties,
        string name)
        where T : class, IObjectRef
    {
        Validate.IsNotNull(properties);

        return (T)properties.GetValueRefByName(
            name,
            DeviceEffectPropertyType.Unknown,
            typeof(T));
    }

    public static void GetValueRefByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        DeviceEffectPropertyType type,
        out T? valueRef)
        where T : class, IObjectRef
    {
        // Out-parameter form of the name-based typed read.
        valueRef = GetValueRefByName<T>(properties, name, type);
    }

    public static void GetValueRefByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        out T? valueRef)
        where T : class, IObjectRef
    {
        valueRef = GetValueRefByName<T>(properties, name, DeviceEffectPropertyType.Unknown);
    }

    public static void GetValue(
        this IDeviceEffectProperties properties,
        int index,
        Span<byte> data)
    {
        Validate.IsNotNull(properties);

        // Reads raw bytes into data with the type left as Unknown; data has to be sized for the
        // property, and how a size mismatch is reported is up to the implementation.
        properties.GetValue(
            index,
            DeviceEffectPropertyType.Unknown,
            data);
    }

    public static void GetValue(
        this IDeviceEffectProperties properties,
        int index,
        Memory<byte> data)
    {
        Validate.IsNotNull(properties);

        // The Memory is unwrapped to its Span, so only the buffer's current window is written.
        properties.GetValue(
            index,
            DeviceEffectPropertyType.Unknown,
            data.Span);
    }

    public static void GetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        Span<byte> data)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        properties.GetValue(
            AsIndex(index),
            type,
            data);
    }

    public static void GetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        Memory<byte> data)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        properties.GetValue(
            AsIndex(index),
            type,
            data.Span);
    }

    public static void GetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        Span<byte> data)
        where TIndex : unmanaged
    {
        // Reinterprets the index and reuses the int Span overload, which supplies Unknown as the
        // type.
        GetValue(
            properties,
            AsIndex(index),
            data);
    }

    public static void GetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        Memory<byte> data)
        where TIndex : unmanaged
    {
        GetValue(
            properties,
            AsIndex(index),
            data.Span);
    }

    /// <summary>
    /// Reads one unmanaged value straight into a local: bool is routed through a 4-byte BOOL read,
    /// and every other T is filled byte for byte from the property.
    /// </summary>
    public static unsafe T GetValue<T>(
        this IDeviceEffectProperties properties,
        int index,
        DeviceEffectPropertyType type)
        where T : unmanaged 
    {
        Validate.IsNotNull(properties);

        // bool is one byte in .NET, but Boolean properties are stored as a 4-byte BOOL, so reading
        // directly into a bool local would mismatch the size.
        if (typeof(T) == typeof(bool))
        {
            // A bool read accepts only Boolean or Unknown. Any other type throws an
            // invalid-enum-argument exception naming the type parameter.
            if (type is not DeviceEffectPropertyType.Boolean && type is not DeviceEffectPropertyType.Unknown)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(type, nameof(type));
            }

            // The checked type is not forwarded: GetValueBoolean always reads with Unknown as the
            // type.
            bool result = properties.GetValueBoolean(index);

            // The double cast through object is what lets a generic method return a bool as T; it
            // cannot fail because T is bool in this branch.
            return (T)(object)result;
        }
        else
        {
            // The default value is what the caller gets back for any bytes the implementation does
            // not write.
            T result = default;

            // Views the local as a span of sizeof(T) bytes; for example, T as float gives 4 bytes,
            // and a struct of four floats gives 16.
            properties.GetValue(
                index,
                type,
                Span.Create(ref result, 1).AsBytes());

            return result;
        }
    }

    public static T GetValue<T>(
        this IDeviceEffectProperties properties,
        int index)
        where T : unmanaged
    {
        return GetValue<T>(properties, index, DeviceEffectPropertyType.Unknown);
    }

    public static bool GetValueBoolean(
        this IDeviceEffectProperties properties,
        int index)
    {
        // Zero-initialized BOOL receives the 4 raw bytes of the property.
        BOOL result = default;

        // Calls the Span overload, so the property type is Unknown and the null check on
        // properties happens there.
        GetValue(
            properties,
            index,
            Span.Create(ref result, 1).AsBytes());

        // The implicit BOOL-to-bool conversion makes any nonzero value true.
        return result;
    }

    public static bool GetValueBoolean<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        return GetValueBoolean(properties, AsIndex(index));
    }

    public static unsafe string GetValueString(
        this IDeviceEffectProperties properties,
        int index)
    {
        // Converts the byte size into a char count, rounding up. For "ab" plus its terminator, 6
        // bytes give (6+1)/2 = 3 chars, and an odd size such as 5 also gives 3.
        int valueSize = (properties.GetValueSize(index) + 1) / 2;

        // Zero would mean the property doesn't have a null terminator, which is technically
        // illegal, but we'll support it. 1 means we have 1 character and a null terminator,
        // which is the empty string.
        if (valueSize <= 1)
        {
            return string.Empty;
        }

        // Native buffer of valueSize chars, released by the using declaration after the string has
        // been copied out of it.
        using var buffer = NativeAlloc.New<char>(valueSize, true);

        // Reads with the String type explicitly. The span is valueSize*2 bytes, which is one byte
        // more than the reported size when that size is odd.
        properties.GetValue(
            index,
            DeviceEffectPropertyType.String,
            buffer.Span.AsBytes());

        // Copies valueSize-1 chars to drop the terminator, so the 3-char buffer from 6 bytes
        // becomes the 2-char string "ab".
        return new string(buffer.Get(), 0, valueSize - 1);
    }

    public static string GetValueString<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index)
        where TIndex : unmanaged
    {
        // Reinterprets the index and delegates to the int overload, which sizes the buffer from
        // GetValueSize.
        return GetValueString(properties, AsIndex(index));
    }

    public static void GetValue<T>(
        this IDeviceEffectProperties properties,
        int index,
        DeviceEffectPropertyType type,
        out T value)
        where T : unmanaged
    {
        // Out-parameter form; the bool special case and the type check of the returning overload
        // still apply.
        value = GetValue<T>(properties, index, type);
    }

    public static void GetValue<T>(
        this IDeviceEffectProperties properties,
        int index,
        out T value)
        where T : unmanaged
    {
        value = GetValue<T>(properties, index, DeviceEffectPropertyType.Unknown);
    }

    public static void GetValue<TIndex, T>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        out T value)
        where TIndex : unmanaged
        where T : unmanaged
    {
        // Reinterprets the index and reuses the int out overload with the caller's type.
        GetValue(properties, AsIndex(index), type, out value);
    }

    public static void GetValue<TIndex, T>(
        this IDeviceEffectProperties properties,
        TIndex index,
        out T value)
        where TIndex : unmanaged
        where T : unmanaged
    {
        GetValue(properties, AsIndex(index), DeviceEffectPropertyType.Unknown, out value);
    }

    public static unsafe T GetValueByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        DeviceEffectPropertyType type)
        where T : unmanaged 
    {
        Validate.IsNotNull(properties);

        // Unlike the index-based read, the bool path here does not check type; whatever type is
        // given is forwarded with the 4-byte BOOL buffer.
        if (typeof(T) == typeof(bool))
        {
            BOOL result = default;

            properties.GetValueByName(
                name,
                type,
                Span.Create(ref result, 1).AsBytes());

            // BOOL converts to bool, with any nonzero value becoming true, and is then boxed back
            // out as T.
            return (T)(object)(bool)result;
        }
        else
        {
            T result = default;

            // Fills sizeof(T) bytes of the local by name, the same way the index-based read does.
            properties.GetValueByName(
                name,
                type,
                Span.Create(ref result, 1).AsBytes());

            return result;
        }
    }

    public static string GetValueByNameString(
        this IDeviceEffectProperties properties,
        string name)
    {
        // Resolving the name first lets the size-driven string read run by index. An unknown name
        // throws InvalidPropertyException here.
        int index = properties.GetPropertyIndex(name);

        return GetValueString(properties, index);
    }

    public static T GetValueByName<T>(
        this IDeviceEffectProperties properties,
        string name)
        where T : unmanaged
    {
        return GetValueByName<T>(properties, name, DeviceEffectPropertyType.Unknown);
    }

    public static void GetValueByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        DeviceEffectPropertyType type,
        out T value)
        where T : unmanaged
    {
        // Out-parameter form of the name-based read, including its bool handling.
        value = GetValueByName<T>(properties, name, type);
    }

    public static void GetValueByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        out T value)
        where T : unmanaged
    {
        GetValueByName(properties, name, DeviceEffectPropertyType.Unknown, out value);
    }

    public static void SetValueRef(
        this IDeviceEffectProperties properties,
        int index,
        IObjectRef valueRef)
    {
        Validate.IsNotNull(properties);

        // Stores the reference with Unknown as the type, leaving type handling to the
        // implementation.
        properties.SetValueRef(
            index,
            DeviceEffectPropertyType.Unknown,
            valueRef);
    }

    public static unsafe void SetValueRef<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        IObjectRef valueRef)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // Reinterprets the index so an int-sized enum can name the target property.
        properties.SetValueRef(
            AsIndex(index),
            type,
            valueRef);
    }

    public static unsafe void SetValueRef<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        IObjectRef valueRef)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        properties.SetValueRef(
            AsIndex(index),
            DeviceEffectPropertyType.Unknown,
            valueRef);
    }

    /// <summary>
    /// Sets the data for the effect/transform's property at the specified index.
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    /// <param name="properties"></param>
    /// <param name="index"></param>
    /// <param name="type"></param>
    /// <param name="data"></param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is less than zero or
    /// greater than or equal to <see cref="IDeviceEffectProperties.PropertyCount"/>.
    /// </exception>
    public static void SetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        ReadOnlySpan<byte> data)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        // The index is only reinterpreted; the range check described above is made by the
        // interface implementation.
        properties.SetValue(
            AsIndex(index),
            type,
            data);
    }

    public static void SetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        ReadOnlySpan<byte> data)
        where TIndex : unmanaged
    {
        Validate.IsNotNull(properties);

        properties.SetValue(
            AsIndex(index),
            DeviceEffectPropertyType.Unknown,
            data);
    }

    /// <summary>
    /// Sets the data for the effect/transform's property at the specified index.
    /// </summary>
    /// <param name="properties"></param>
    /// <param name="index"></param>
    /// <param name="type"></param>
    /// <param name="data"></param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is less than zero or
    /// greater than or equal to <see cref="IDeviceEffectProperties.PropertyCount"/>.
    /// </exception>
    public static void SetValue(
        this IDeviceEffectProperties properties,
        int index,
        DeviceEffectPropertyType type,
        ReadOnlyMemory<byte> data)
    {
        Validate.IsNotNull(properties);

        // Only the Memory's current Span is sent.
        properties.SetValue(
            index,
            type,
            data.Span);
    }

    public static void SetValue(
        this IDeviceEffectProperties properties,
        int index,
        ReadOnlyMemory<byte> data)
    {
        Validate.IsNotNull(properties);

        properties.SetValue(
            index,
            DeviceEffectPropertyType.Unknown,
            data.Span);
    }

    /// <summary>
    /// Sets the data for the effect/transform's property at the specified index.
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    /// <param name="properties"></param>
    /// <param name="index"></param>
    /// <param name="type"></param>
    /// <param name="data"></param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is less than zero or
    /// greater than or equal to <see cref="IDeviceEffectProperties.PropertyCount"/>.
    /// </exception>
    public static void SetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        ReadOnlyMemory<byte> data)
        where TIndex : unmanaged
    {
        // Reinterprets the index and reuses the int Memory overload.
        SetValue(
            properties,
            AsIndex(index),
            type,
            data);
    }

    /// <summary>
    /// Sets the data for the effect/transform's property at the specified index.
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    /// <param name="properties"></param>
    /// <param name="index"></param>
    /// <param name="data"></param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is less than zero or
    /// greater than or equal to <see cref="IDeviceEffectProperties.PropertyCount"/>.
    /// </exception>
    public static void SetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        ReadOnlyMemory<byte> data)
        where TIndex : unmanaged
    {
        SetValue(
            properties,
            AsIndex(index),
            DeviceEffectPropertyType.Unknown,
            data);
    }

    /// <summary>
    /// Writes one unmanaged value as raw bytes; bool is widened to a 4-byte BOOL first, so the
    /// stored size matches Boolean properties.
    /// </summary>
    public static unsafe void SetValue<T>(
        this IDeviceEffectProperties properties,
        int index,
        DeviceEffectPropertyType type,
        in T value)
        where T : unmanaged
    {
        Validate.IsNotNull(properties);

        if (typeof(T) == typeof(bool))
        {
            // Unboxing through object is required to turn the generic T back into bool; it cannot
            // fail because T is bool in this branch.
            var b = (BOOL)(bool)(object)value;

            // Sends the 4 bytes of a BOOL rather than the single byte of a bool. The caller's type
            // is forwarded unchanged, unlike the bool overload, which forces Boolean.
            properties.SetValue(index, type, in b);
        }
        else
        {
            // Views value as a read-only span of sizeof(T) bytes without copying it into a buffer.
            properties.SetValue(index, type, ReadOnlySpan.Create(in value, 1).AsBytes());
        }
    }

    public static void SetValue<T>(
        this IDeviceEffectProperties properties,
        int index,
        in T value)
        where T : unmanaged
    {
        // Unknown type; the generic overload above does the bool widening and validation.
        properties.SetValue(index, DeviceEffectPropertyType.Unknown, in value);
    }

    public unsafe static void SetValue<TIndex, T>(
        this IDeviceEffectProperties properties,
        TIndex index,
        DeviceEffectPropertyType type,
        in T value)
        where TIndex : unmanaged
        where T : unmanaged
    {
        // Reinterprets the index and reuses the int overload, bool handling included.
        properties.SetValue(AsIndex(index), type, in value);
    }

    public static void SetValue<TIndex, T>(
        this IDeviceEffectProperties properties,
        TIndex index,
        in T value)
        where TIndex : unmanaged
        where T : unmanaged
    {
        properties.SetValue(AsIndex(index), DeviceEffectPropertyType.Unknown, in value);
    }

    public static void SetValue(
        this IDeviceEffectProperties properties,
        int index,
        string value)
    {
        Validate.IsNotNull(properties);

        // The span includes the terminator, so "ab" is sent as 3 chars, 6 bytes, which
        // GetValueString reads back as "ab".
        properties.SetValue(
            index,
            DeviceEffectPropertyType.String,
            value.AsSpanWithNullTerminator().AsBytes());
    }

    public static void SetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        string value)
        where TIndex : unmanaged
    {
        // Resolves to the non-generic string overload, so the type is forced to String and the
        // terminator is included.
        properties.SetValue(AsIndex(index), value);
    }

    public static void SetValue(
        this IDeviceEffectProperties properties,
        int index,
        bool value)
    {
        Validate.IsNotNull(properties);

        // Widens to a 4-byte BOOL, matching how Boolean properties are stored.
        BOOL b = value;
        // Forces the Boolean type, whereas the generic overload with T as bool forwards whatever
        // type it is given.
        properties.SetValue(index, DeviceEffectPropertyType.Boolean, in b);
    }

    public static void SetValue<TIndex>(
        this IDeviceEffectProperties properties,
        TIndex index,
        bool value)
        where TIndex : unmanaged
    {
        // The bool argument binds to the non-generic bool overload, so the Boolean type is forced
        // here as well.
        properties.SetValue(AsIndex(index), value);
    }

    /// <summary>
    /// Sets the data for the effect/transform's property by name.
    /// </summary>
    /// <param name="properties"></param>
    /// <param name="name"></param>
    /// <param name="data"></param>
    /// <exception cref="PropertyNotFoundException">
    /// There is no property by the same name.
    /// </exception>
    public static void SetValueByName(
        this IDeviceEffectProperties properties,
        string name,
        ReadOnlySpan<byte> data)
    {
        Validate.IsNotNull(properties);

        // Name-based raw write with the type left as Unknown; a missing name is reported by the
        // implementation, as the summary notes.
        properties.SetValueByName(
            name,
            DeviceEffectPropertyType.Unknown,
            data);
    }

    public static void SetValueByName(
        this IDeviceEffectProperties properties,
        string name,
        DeviceEffectPropertyType type,
        ReadOnlyMemory<byte> data)
    {
        Validate.IsNotNull(properties);

        // Only the Memory's current Span is sent under the given type.
        properties.SetValueByName(
            name,
            type,
            data.Span);
    }

    public static void SetValueByName(
        this IDeviceEffectProperties properties,
        string name,
        ReadOnlyMemory<byte> data)
    {
        Validate.IsNotNull(properties);

        properties.SetValueByName(
            name,
            DeviceEffectPropertyType.Unknown,
            data.Span);
    }

    public static unsafe void SetValueByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        DeviceEffectPropertyType type,
        in T value)
        where T : unmanaged
    {
        Validate.IsNotNull(properties);

        if (typeof(T) == typeof(bool))
        {
            // Same bool widening as the index-based overload, needed so 4 bytes are written
            // instead of one.
            var b = (BOOL)(bool)(object)value;

            // Forwards the caller's type unchanged with the BOOL, as the index-based generic
            // overload does.
            properties.SetValueByName(name, type, in b);
        }
        else
        {
            // Sends sizeof(T) bytes of value by name.
            properties.SetValueByName(name, type, ReadOnlySpan.Create(in value, 1).AsBytes());
        }
    }

    public static void SetValueByName<T>(
        this IDeviceEffectProperties properties,
        string name,
        in T value)
        where T : unmanaged
    {
        // Leaves the type as Unknown; the generic overload above handles bool and the null check.
        properties.SetValueByName(name, DeviceEffectPropertyType.Unknown, in value);
    }

    public static void SetValueByName(
        this IDeviceEffectProperties properties,
        string name,
        bool value)
    {
        Validate.IsNotNull(properties);

        BOOL b = value;
        // Forces the Boolean type, matching the index-based bool overload.
        properties.SetValueByName(name, DeviceEffectPropertyType.Boolean, in b);
    }

    public static void SetValueByName(
        this IDeviceEffectProperties properties,
        string name,
        string value)
    {
        Validate.IsNotNull(properties);

        // Sends the string with its terminator under the String type, the same layout the
        // index-based string setter uses.
        properties.SetValueByName(
            name,
            DeviceEffectPropertyType.String,
            value.AsSpanWithNullTerminator().AsBytes());
    }
}
