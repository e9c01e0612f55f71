using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet
{
    /// <summary>
    /// Cached facts about enum types: the list of values, and one boxed object per value (for
    /// property systems that store values as objects), so neither allocates after the first call.
    /// </summary>
    internal static class EnumUtil
    {
        public static IReadOnlyList<TEnum> GetValues<TEnum>()
            where TEnum : struct, Enum
        {
            return Cache<TEnum>.Values;
        }

        public static object GetBoxed<TEnum>(TEnum value)
            where TEnum : struct, Enum
        {
            return Cache<TEnum>.Boxed.GetOrAdd(value, static v => v);
        }

        private static class Cache<TEnum>
            where TEnum : struct, Enum
        {
            public static readonly IReadOnlyList<TEnum> Values = Enum.GetValues<TEnum>();

            public static readonly ConcurrentDictionary<TEnum, object> Boxed = new();
        }
    }
}
