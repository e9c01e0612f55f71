/*
 * Convenience reads on SerializationInfo: a typed GetValue, and presence checks made by walking
 * every entry in turn, so each check takes time linear in the number of entries.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace PaintDotNet.ComponentModel.Internal
{
    internal static class SerializationInfoExtensions
    {
        public static T? GetValue<T>(this SerializationInfo info, string name)
        {
            return (T?)info.GetValue(name, typeof(T));
        }

        public static bool TryGetValue<T>(
            this SerializationInfo info,
            string name,
            [NotNullWhen(true)] out T? value)
        {
            // Presence is checked first, so a missing name yields false and default, and GetValue
            // is never called for it.
            if (info.ContainsEntry(name))
            {
                value = info.GetValue<T>(name);
                return true;
            }
            else
            {
                value = default;
                return false;
            }
        }        

        public static bool ContainsEntry(this SerializationInfo info, string name)
        {
            return info.TryGetEntry(name).HasValue;
        }

        public static SerializationEntry? TryGetEntry(this SerializationInfo info, string name)
        {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                // Names match ordinally, ignoring case: an entry named Width is found by a lookup
                // for width, and the first match in enumeration order wins.
                if (string.Equals(entry.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }

            return null;
        }
    }
}
