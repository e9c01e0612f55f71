/*
 * Stores a list of unmanaged elements as a Blob property by copying its raw bytes, through one
 * shared instance. Reading rebuilds a T array whose length is the blob's byte size divided by the
 * element size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ReadOnlyListAsBlobPropertyConverter<T>
        : EffectPropertyConverter<IReadOnlyList<T>>
        where T : unmanaged
    {
        public static EffectPropertyConverter<IReadOnlyList<T>> Instance => instance;
        private static readonly ReadOnlyListAsBlobPropertyConverter<T> instance = new();

        private ReadOnlyListAsBlobPropertyConverter()
            : base(PropertyType.Blob)
        {
        }

        public override unsafe IReadOnlyList<T> GetValue(IProperties storage, int index)
        {
            int byteSize = storage.GetValueSize(index);
            
            // An empty blob returns the shared empty array. A size that is not a whole number of
            // elements, such as 10 bytes for 4-byte floats, is an internal error.
            if (byteSize == 0)
            {
                return Array.Empty<T>();
            }
            else if ((byteSize % Unsafe.SizeOf<T>()) != 0)
            {
                throw new InternalErrorException($"{nameof(byteSize)} = {byteSize}, sizeof(T) = {Unsafe.SizeOf<T>()}");
            }
            else
            {
                // For example, 12 bytes of floats give a 3-element array.
                var value = new T[byteSize / Unsafe.SizeOf<T>()];
                // Reinterprets the T array as a byte array only to pin it and take its first
                // element's address; no data is copied.
                fixed (byte* pValue = Unsafe.As<byte[]>(value))
                {
                    storage.UnsafeGetValue(
                        index,
                        PropertyType.Blob,
                        pValue,
                        byteSize);
                }

                return value;
            }
        }

        public override unsafe void SetValue(IProperties storage, int index, IReadOnlyList<T> value)
        {
            var valueArray = value.AsArrayOrToArray();
            
            fixed (byte* pValueArray = Unsafe.As<byte[]>(valueArray))
            {
                storage.UnsafeSetValue(
                    index,
                    PropertyType.Blob,
                    pValueArray,
                    valueArray.Length * Unsafe.SizeOf<T>());
            }
        }
    }
}
