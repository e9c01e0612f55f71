/*
 * Helpers that convert between read-only and mutable property bags, plus a typed read with a
 * fallback value.
 */
using System;

namespace PaintDotNet.FileTypes
{
    public static class ReadOnlyFileTypePropertyBagExtensions
    {
        internal static IReadOnlyFileTypePropertyBag AsReadOnlyPropertyBag(this IReadOnlyFileTypePropertyBag bag)
        {
            // A bag that is already read-only is returned as it is. A mutable bag is wrapped, so
            // the result cannot be cast back to IFileTypePropertyBag.
            if (bag is not IFileTypePropertyBag)
            {
                return bag;
            }

            return new ReadOnlyFileTypePropertyBagWrapper(bag);
        }

        internal static IFileTypePropertyBag ToPropertyBag(this IReadOnlyFileTypePropertyBag bag)
        {
            // The new bag is built from an immutable snapshot, so later changes to the source do
            // not reach it.
            return new FileTypePropertyBag(bag.GetSnapshot());
        }

        public static T GetValue<T>(
            this IReadOnlyFileTypePropertyBag propertyBag,
            string key,
            in T defaultValue)
            where T : IParsable<T>
        {
            // The default is returned whenever TryGetValue fails for this key.
            if (!propertyBag.TryGetValue(key, out T? result))
            {
                return defaultValue;
            }

            return result;
        }
    }
}
