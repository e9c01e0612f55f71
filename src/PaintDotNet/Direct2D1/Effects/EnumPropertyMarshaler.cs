/*
 * Marshals any unmanaged enum through the blit-value base, tagged as PropertyType.Enum. Each
 * closed enum type has its own static instance.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class EnumPropertyMarshaler<TEnum>
        : BlitValuePropertyMarshaler<TEnum>
        where TEnum : unmanaged, Enum
    {
        private static readonly EnumPropertyMarshaler<TEnum> instance = new EnumPropertyMarshaler<TEnum>();

        public static EnumPropertyMarshaler<TEnum> Instance => instance;

        private EnumPropertyMarshaler()
            : base(PropertyType.Enum)
        {
        }
    }
}
