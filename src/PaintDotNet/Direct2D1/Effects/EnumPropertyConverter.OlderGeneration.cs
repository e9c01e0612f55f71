/*
 * Defines one shared converter for any 4-byte enum effect property. It tags the value as
 * PropertyType.Enum and leaves reading and writing to the BlitValuePropertyConverter base.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class EnumPropertyConverter<TEnum>
    : BlitValuePropertyConverter<TEnum>
    where TEnum : unmanaged, Enum
{
    private static readonly EnumPropertyConverter<TEnum> instance = new();
    public static EnumPropertyConverter<TEnum> Instance => instance;

    private EnumPropertyConverter()
        : base(PropertyType.Enum)
    {
        // Only enums whose size matches uint pass this check. Because the constructor runs from
        // the static field initializer, a wrong-sized TEnum fails when the type first initializes.
        if (Unsafe.SizeOf<TEnum>() != sizeof(uint))
        {
            throw new InternalErrorException($"sizeof(TEnum) must be {sizeof(uint)}");
        }
    }
}
