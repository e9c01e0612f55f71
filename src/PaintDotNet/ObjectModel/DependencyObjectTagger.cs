/*
 * Attaches arbitrary values to a DependencyObject by keeping a dictionary in a read-only attached
 * property. The first Set on a target creates the dictionary; until then, TryGet, IsSet and Remove
 * find nothing. Later additions and removals mutate that same dictionary in place, so they raise
 * no property-change notification.
 */
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Provides a mechanism for associating arbitrary data with <see cref="DependencyObject"/>s
    /// via <see cref="DependencyObjectTagKey"/> keys.
    /// </summary>
    /// <seealso cref="DependencyObject"/>
    internal static class DependencyObjectTagger
    {
        public static bool IsSet(DependencyObject target, DependencyObjectTagKey key)
        {
            return TryGet(target, key, out _);
        }

        public static void Set(DependencyObject target, DependencyObjectTagKey key, object value)
        {
            Dictionary<DependencyObjectTagKey, object>? tags = (Dictionary<DependencyObjectTagKey, object>)target.GetValue(TagsPropertyKey.DependencyProperty);
            if (tags is null)
            {
                tags = new Dictionary<DependencyObjectTagKey, object>();
                // Writing a read-only property requires its DependencyPropertyKey. On a frozen
                // Freezable target this write throws.
                target.SetValue(TagsPropertyKey, tags);
            }

            // Add throws ArgumentException if the key is already set on this target, so call
            // Remove first to replace a value.
            tags.Add(key, value);
        }

        public static void Set<T>(DependencyObject target, DependencyObjectTagKey<T> key, T? value)
        {
            Set(target, key, (object?)value);
        }

        public static bool TryGet(DependencyObject target, DependencyObjectTagKey key, out object? value)
        {
            Dictionary<DependencyObjectTagKey, object>? tags = (Dictionary<DependencyObjectTagKey, object>)target.GetValue(TagsPropertyKey.DependencyProperty);
            if (tags is null)
            {
                value = null;
                return false;
            }

            return tags.TryGetValue(key, out value);
        }

        public static bool TryGet<T>(DependencyObject target, DependencyObjectTagKey<T> key, out T? value)
        {
            if (!TryGet(target, key, out object? o))
            {
                value = default;
                return false;
            }

            // The stored object is cast to T. A value stored under this key through the untyped
            // Set with a different type makes this cast throw InvalidCastException.
            value = (T?)o;
            return true;
        }

        public static bool Remove(DependencyObject target, DependencyObjectTagKey key)
        {
            Dictionary<DependencyObjectTagKey, object>? tags = (Dictionary<DependencyObjectTagKey, object>)target.GetValue(TagsPropertyKey.DependencyProperty);
            if (tags is null)
            {
                return false;
            }

            return tags.Remove(key);
        }

        /// <summary>
        /// The default metadata value is null, which the null checks above rely on. Keys are
        /// matched by reference because DependencyObjectTagKey defines no equality.
        /// </summary>
        private static readonly DependencyPropertyKey TagsPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly(
                "Tags",
                typeof(Dictionary<DependencyObjectTagKey, object?>),
                typeof(DependencyObjectTagger),
                new PropertyMetadata());
    }
}
