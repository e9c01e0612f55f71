/*
 * Converts between an enum of any integral underlying type and a single byte. Both directions
 * branch on the enum's underlying type, which is read once per enum type into a static field. Each
 * branch sends the value through a box so that the cast matches that type exactly. An enum with
 * any other underlying type throws InternalErrorException.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.ComponentModel
{
    internal readonly struct EnumToByteStructConverter<TEnum>
        : INativeStructConverter<TEnum, byte>
        where TEnum : unmanaged, Enum
    {
        /// <summary>
        /// Casts the byte to the underlying type before boxing, because unboxing to TEnum needs a
        /// box whose type matches that underlying type. Boxing the plain byte for an int-backed
        /// enum would throw InvalidCastException.
        /// </summary>
        public TEnum FromNative(in byte value)
        {
            if (underlyingType == typeof(byte))
            {
                return (TEnum)(object)value;
            }
            else if (underlyingType == typeof(sbyte))
            {
                // In an unchecked context the byte wraps, so 255 becomes sbyte -1 and the result
                // is the enum value -1.
                return (TEnum)(object)(sbyte)value;
            }
            else if (underlyingType == typeof(short))
            {
                return (TEnum)(object)(short)value;
            }
            else if (underlyingType == typeof(ushort))
            {
                return (TEnum)(object)(ushort)value;
            }
            else if (underlyingType == typeof(int))
            {
                return (TEnum)(object)(int)value;
            }
            else if (underlyingType == typeof(uint))
            {
                return (TEnum)(object)(uint)value;
            }
            else if (underlyingType == typeof(long))
            {
                return (TEnum)(object)(long)value;
            }
            else if (underlyingType == typeof(ulong))
            {
                return (TEnum)(object)(ulong)value;
            }
            else
            {
                throw new InternalErrorException($"underlyingType = {underlyingType}");
            }
        }

        /// <summary>
        /// Unboxes the enum as its underlying type and then keeps only the low 8 bits; in an
        /// unchecked context an int-backed value of 300 gives 44.
        /// </summary>
        public byte ToNative(in TEnum value)
        {
            if (underlyingType == typeof(byte))
            {
                return (byte)(object)value;
            }
            else if (underlyingType == typeof(sbyte))
            {
                return (byte)(sbyte)(object)value;
            }
            else if (underlyingType == typeof(short))
            {
                return (byte)(short)(object)value;
            }
            else if (underlyingType == typeof(ushort))
            {
                return (byte)(ushort)(object)value;
            }
            else if (underlyingType == typeof(int))
            {
                return (byte)(int)(object)value;
            }
            else if (underlyingType == typeof(uint))
            {
                return (byte)(uint)(object)value;
            }
            else if (underlyingType == typeof(long))
            {
                return (byte)(long)(object)value;
            }
            else if (underlyingType == typeof(ulong))
            {
                return (byte)(ulong)(object)value;
            }
            else
            {
                throw new InternalErrorException($"underlyingType = {underlyingType}");
            }
        }

        private static readonly Type underlyingType = typeof(TEnum).GetEnumUnderlyingType();
    }
}
