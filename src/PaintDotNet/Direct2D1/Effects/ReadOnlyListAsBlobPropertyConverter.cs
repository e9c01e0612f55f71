/*
 * Reads a blob by first asking its byte size, sizing a T array from it and copying the bytes
 * straight into that array; writes a list by viewing its elements as raw bytes. One shared
 * instance serves every caller.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A list of unmanaged values stored as one blob of their bytes; the list read back has as many
/// elements as the blob holds whole values.
/// </summary>
internal sealed class ReadOnlyListAsBlobPropertyConverter<T>
    : EffectPropertyConverter<IReadOnlyList<T>>
    where T : unmanaged
{
    public static EffectPropertyConverter<IReadOnlyList<T>> Instance => instance;

    private static readonly ReadOnlyListAsBlobPropertyConverter<T> instance = new();

    private ReadOnlyListAsBlobPropertyConverter()
        : base(DeviceEffectPropertyType.Blob)
    {
    }

    public override IReadOnlyList<T> GetValue(IDeviceEffectProperties storage, int index)
    {
        // An index the storage doesn't have and an empty blob both read back as an empty list,
        // never null.
        if (!storage.TryGetValueSize(index, out int byteSize) || byteSize == 0)
        {
            return Array.Empty<T>();
        }

        // With a 4-byte T, a 12-byte blob gives three elements, while a 10-byte blob throws.
        if ((byteSize % Unsafe.SizeOf<T>()) != 0)
        {
            throw new InternalErrorException($"{nameof(byteSize)} = {byteSize}, sizeof(T) = {Unsafe.SizeOf<T>()}");
        }

        var value = new T[byteSize / Unsafe.SizeOf<T>()];
        storage.GetValue(index, DeviceEffectPropertyType.Blob, MemoryMarshal.AsBytes(value.AsSpan()));
        return value;
    }

    public override void SetValue(IDeviceEffectProperties storage, int index, in IReadOnlyList<T> value)
    {
        // An array is written as it is; any other list is copied into a new array first.
        T[] valueArray = value as T[] ?? value.ToArray();
        storage.SetValue(index, DeviceEffectPropertyType.Blob, MemoryMarshal.AsBytes(valueArray.AsSpan()));
    }
}
