/*
 * Holds a process-wide, write-once switch whose value is fixed by the first read or the first set,
 * under a lock.
 */
using System;
using System.Threading;

namespace PaintDotNet.ComponentModel
{
    internal static class RefTrackedObjectConfiguration
    {
        public const bool AddRefDuringTryCreateRefDefault = false;

        private static readonly Lock sync = new();
        private static bool? addRefDuringTryCreateRef = null;
        public static bool AddRefDuringTryCreateRef
        {
            get
            {
                using var l = sync.EnterScope();

                // The first read stores the default of false, so any later set throws even though
                // no value was set explicitly.
                return addRefDuringTryCreateRef ??= AddRefDuringTryCreateRefDefault;
            }
            set
            {
                using var l = sync.EnterScope();

                // A second set throws even when it passes the same value.
                if (addRefDuringTryCreateRef != null)
                {
                    throw new InvalidOperationException(
                        $"The {nameof(AddRefDuringTryCreateRef)} property can only be set once.");
                }
                else
                {
                    addRefDuringTryCreateRef = value;
                }
            }
        }
    }
}
