/*
 * Builds a KeyValuePair with the type arguments inferred from the key and value passed in, instead
 * of spelled out.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    internal static class KeyValuePairUtil
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static KeyValuePair<TKey, TValue> Create<TKey, TValue>(TKey key, TValue value) =>
            new KeyValuePair<TKey, TValue>(key, value);
    }
}
