/*
 * Reads enum values from a property bag. Each value is parsed through ParsableEnum, with a typed
 * default used when the lookup fails.
 */
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.FileTypes
{
    public static class ReadOnlyFileTypePropertyBagEnumExtensions
    {
        public static TEnum GetValue<TEnum>(
            this IReadOnlyFileTypePropertyBag propertyBag,
            string key,
            TEnum defaultValue)
            where TEnum : struct, Enum
        {
            // If TryGetValue fails, defaultValue is returned and any result it produced is
            // ignored.
            if (!propertyBag.TryGetValue(key, out TEnum result))
            {
                return defaultValue;
            }

            return result;
        }

        public static bool TryGetValue<TEnum>(
            this IReadOnlyFileTypePropertyBag propertyBag,
            string key,
            out TEnum value)
            where TEnum : struct, Enum
        {
            // The string is parsed through ParsableEnum, and its Value holds the enum.
            if (!propertyBag.TryGetValue(key, out ParsableEnum<TEnum> info))
            {
                // On failure the out value is the enum's zero value, which need not be a defined
                // member.
                value = default;
                return false;
            }

            value = info.Value;
            return true;
        }
    }
}
