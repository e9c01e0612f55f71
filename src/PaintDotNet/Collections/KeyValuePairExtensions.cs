/*
 * Lets a KeyValuePair be taken apart with tuple syntax, as in var (key, value) = pair or foreach
 * over a dictionary.
 */
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    public static class KeyValuePairExtensions
    {
        public static void Deconstruct<TKey, TValue>(
            this KeyValuePair<TKey, TValue> keyValue,
            out TKey key,
            out TValue value)
        {
            key = keyValue.Key;
            value = keyValue.Value;
        }
    }
}
