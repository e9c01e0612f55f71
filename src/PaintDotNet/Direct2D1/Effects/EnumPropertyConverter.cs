/*
 * Singleton converter for enum properties, stored through the blit base as the native Enum
 * property type.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe class EnumPropertyConverter<TEnum>
    : BlitValuePropertyConverter<TEnum>
    where TEnum : unmanaged, Enum
{
    public static EnumPropertyConverter<TEnum> Instance => EnumPropertyConverter<TEnum>.instance;

    private EnumPropertyConverter()
        : base(propertyType: DeviceEffectPropertyType.Enum)
    {
        // The native Enum property holds 4 bytes, so an enum with a long base type fails here.
        // Because the throw happens while the static instance is created, the first use of
        // Instance raises a TypeInitializationException.
        if (Unsafe.SizeOf<TEnum>() != 4)
        {
            throw new InternalErrorException("sizeof(TEnum) must be 4");
        }
    }

    private static readonly EnumPropertyConverter<TEnum> instance = new();
}
