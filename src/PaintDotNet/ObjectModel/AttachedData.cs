using PaintDotNet.Diagnostics;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Provides support for attaching key/value pairs to existing objects.
    /// </summary>
    public static class AttachedData
    {
        /// <summary>
        /// Tries to get the key/value pairs that are attached to an object instance.
        /// </summary>
        /// <param name="instance">The object instance to query.</param>
        /// <param name="key">The key to retrieve the value for.</param>
        /// <param name="value">The value returned on exit. This will be <b>null</b> if <paramref name="instance"/> has no value attached to it for <paramref name="key"/>.</param>
        /// <returns><b>true</b> if a value is returned by <paramref name="value"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <b>null</b>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <b>null</b>.</exception>
        public static bool TryGetValue(
            object instance, 
            object key,
            out object value)
        {
            // Both arguments are checked before any lookup, so a null instance never reaches the
            // weak table and a null key never reaches the inner dictionary.
            Validate.Begin()
                    .IsNotNull(instance, nameof(instance))
                    .IsNotNull(key, nameof(key))
                    .Check();

            ConcurrentDictionary<object, object> dictionary;
            
            // An instance that never had a value set has no entry here, which is reported as not
            // found rather than creating an empty dictionary.
            if (!table.TryGetValue(instance, out dictionary))
            {
                value = null;
                return false;
            }
            else
            {
                return dictionary.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// Stores a key/value pair on an object instance.
        /// </summary>
        /// <param name="instance">The instance to store the value on.</param>
        /// <param name="key">The key to store the value at.</param>
        /// <param name="value">The value to store.</param>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <b>null</b>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <b>null</b>.</exception>
        public static void SetValue(
            object instance,
            object key,
            object value)
        {
            Validate.Begin()
                    .IsNotNull(instance, nameof(instance))
                    .IsNotNull(key, nameof(key))
                    .Check();

            // GetOrCreateValue adds the per-instance dictionary on first use; the table holds the
            // instance weakly, so the dictionary and its values live only as long as the instance
            // is reachable elsewhere.
            var dictionary = table.GetOrCreateValue(instance);
            // The update delegate ignores the old value, so a second SetValue with an equal key
            // replaces the stored value.
            dictionary.AddOrUpdate(key, value, (k, v) => value);
        }

        /// <summary>
        /// Keys of a ConditionalWeakTable are compared by reference, so two equal but distinct
        /// instances get separate attached data.
        /// </summary>
        private static readonly ConditionalWeakTable<object, ConcurrentDictionary<object, object>> table
            = new ConditionalWeakTable<object, ConcurrentDictionary<object, object>>();
    }
}
