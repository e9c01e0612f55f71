#nullable enable

using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Provides extension methods for <see cref="IPropertyBag2"/>.
    /// </summary>
    public static class PropertyBag2Extensions
    {
        /// <summary>
        /// Lazily yields each name with its value. The count is read once, so entries added during
        /// enumeration are not visited.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, object?>> AsEnumerable(this IPropertyBag2 propertyBag)
        {
            for (int i = 0, count = propertyBag.Count; i < count; ++i)
            {
                string name = propertyBag.GetName(i);
                // Looks up by name instead of by index, so each entry costs a name lookup.
                object? value = propertyBag.GetValue(name);
                yield return KeyValuePair.Create(name, value);
            }
        }

        /// <summary>
        /// Sets the value of the specified key to the specified value.
        /// </summary>
        /// <param name="propertyBag">The <see cref="IPropertyBag2"/>.</param>
        /// <param name="key">The key whose value to set.</param>
        /// <param name="value">The value to set the key to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyBag"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public static void Set(this IPropertyBag2 propertyBag, PropertyBagKey key, object? value)
        {
            Validate.Begin()
                .IsNotNull(propertyBag)
                .IsNotNull(key)
                .Check();

            // The key converts the managed value into the native form the bag stores before it is
            // written under the key's name.
            propertyBag.Set(key.Name, key.ToNative(value));
        }

        /// <summary>
        /// Sets the value of the specified key to the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="propertyBag">The <see cref="IPropertyBag2"/>.</param>
        /// <param name="key">The key whose value to set.</param>
        /// <param name="value">The value to set the key to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyBag"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public static void Set<T>(this IPropertyBag2 propertyBag, PropertyBagKey<T> key, T value)
        {
            Validate.Begin()
                .IsNotNull(propertyBag)
                .IsNotNull(key)
                .Check();

            // The typed overload goes straight to the typed ToNative, with no object round trip on
            // the managed side.
            propertyBag.Set(key.Name, key.ToNative(value));
        }

        /// <summary>
        /// Entries are written in enumeration order. For duplicate keys, the last write wins.
        /// </summary>
        internal static void SetMany(this IPropertyBag2 propertyBag, IEnumerable<KeyValuePair<PropertyBagKey, object?>> entries)
        {
            foreach (var kvp in entries)
            {
                propertyBag.Set(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Names are used as given. No key conversion is applied to these values.
        /// </summary>
        internal static void SetMany(this IPropertyBag2 propertyBag, IEnumerable<KeyValuePair<string, object?>> entries)
        {
            foreach (var kvp in entries)
            {
                propertyBag.Set(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Gets the value of the specified key.
        /// </summary>
        /// <param name="propertyBag">The <see cref="IPropertyBag2"/>.</param>
        /// <param name="key">The key whose value to get.</param>
        /// <returns>The value of the specified key.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="propertyBag"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public static object? GetValue(this IPropertyBag2 propertyBag, PropertyBagKey key)
        {
            // Returns the raw stored value. No conversion back from native is applied on read.
            Validate.Begin()
                .IsNotNull(propertyBag)
                .IsNotNull(key)
                .Check();

            return propertyBag.GetValue(key.Name);
        }

        /// <summary>
        /// Gets the value of the specified key.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="propertyBag">The <see cref="IPropertyBag2"/>.</param>
        /// <param name="key">The key whose value to get.</param>
        /// <returns>The value of the specified key.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="propertyBag"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
        public static T GetValue<T>(this IPropertyBag2 propertyBag, PropertyBagKey<T> key)
        {
            Validate.Begin()
                .IsNotNull(propertyBag)
                .IsNotNull(key)
                .Check();

            // The stored native value goes back through the key's conversion, such as a converted
            // enum from its byte. A null stored value with a value-type T throws on unboxing.
            return key.FromNative(propertyBag.GetValue(key.Name));
        }
    }
}
