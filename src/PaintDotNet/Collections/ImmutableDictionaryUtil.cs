/*
 * Sets one item in an ImmutableDictionary stored in a shared field, without taking a lock. It
 * builds a new dictionary from the current one and publishes it with compare-and-swap, retrying
 * whenever another thread replaced the field first.
 */
using System.Collections.Immutable;
using System.Threading;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Collections
{
    internal static class ImmutableDictionaryUtil
    {
        public static void InterlockedSetItem<TKey, TValue>(
            ref ImmutableDictionary<TKey, TValue> location,
            TKey key,
            TValue value)
        {
            ImmutableDictionary<TKey, TValue>? oldLocation = Volatile.Read(ref location);

            while (true)
            {
                // This check runs on every pass, so a null written by another thread between
                // attempts is caught as well as a null initial value.
                Validate.IsNotNull(oldLocation, nameof(location));

                ImmutableDictionary<TKey, TValue> newLocation = oldLocation.SetItem(key, value);
                ImmutableDictionary<TKey, TValue>? currentLocation =
                    Interlocked.CompareExchange(ref location, newLocation, oldLocation);

                // ImmutableDictionary is a class, so this is a reference comparison: equal means
                // the field still held the dictionary our update was built from, and the swap took
                // effect.
                if (currentLocation == oldLocation)
                {
                    break;
                }
                else
                {
                    // The swap failed, and CompareExchange returned the newer dictionary, so the
                    // next pass rebuilds the update on top of it instead of discarding the other
                    // thread's change.
                    oldLocation = currentLocation;
                }
            }
        }
    }
}
