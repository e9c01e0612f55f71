using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class FreezableExtensions
    {
        /// <summary>
        /// If <paramref name="freeze"/> is <see langword="true"/> and
        /// <paramref name="freezable"/> is not <see langword="null"/>, calls
        /// <see cref="Freezable.Freeze"/> and returns <paramref name="freezable"/>.
        /// </summary>
        [return: NotNullIfNotNull(nameof(freezable))]
        public static T? FreezeIf<T>(this T? freezable, bool freeze)
            where T : Freezable
        {
            // Freeze throws when the object cannot be frozen; unlike EnsureFrozen there is no
            // clone fallback here.
            if (freeze && freezable is not null)
            {
                freezable.Freeze();
            }

            return freezable;
        }

        /// <summary>
        /// Ensures that the given object is frozen on successful return.
        /// </summary>
        /// <returns>
        /// The original object if it's frozen; an object equivalent to
        /// <paramref name="freezable"/> that is frozen otherwise.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The object could not be frozen or cloned.
        /// </exception>
        public static T EnsureFrozen<T>(this T freezable)
            where T : Freezable
        {
            Validate.IsNotNull(freezable);

            // An object that can be frozen is frozen in place, so the caller's own instance
            // changes state and is returned; a copy is made only when that is impossible.
            if (freezable.IsFrozen)
            {
                return freezable;
            }
            else if (freezable.CanFreeze)
            {
                freezable.Freeze();
                return freezable;
            }
            else
            {
                // CloneCurrentValue copies the current values, so the result is a snapshot.
                // Freezing the clone can still throw if it cannot be frozen either.
                var clone = (T)freezable.CloneCurrentValue();
                clone.Freeze();
                return clone;
            }
        }

        /// <summary>
        /// Ensures that the given object is frozen on successful return.
        /// </summary>
        /// <returns>
        /// Null if <paramref name="freezable"/> is null; the original object if
        /// it's frozen; an object equivalent to <paramref name="freezable"/>
        /// that is frozen otherwise.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The object could not be frozen or cloned.
        /// </exception>
        [return: NotNullIfNotNull(nameof(freezable))]
        public static T? EnsureFrozenOrNull<T>(this T? freezable)
            where T : Freezable
        {
            return freezable is not null
                ? freezable.EnsureFrozen()
                : null;
        }

        /// <summary>
        /// Ensures that the given object is not frozen on successful return.
        /// </summary>
        /// <returns>
        /// The original object if it's unfrozen; an object equivalent to
        /// <paramref name="freezable"/> that is unfrozen otherwise.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The object could not be cloned.
        /// </exception>
        public static T EnsureUnfrozen<T>(this T freezable)
            where T : Freezable
        {
            Validate.IsNotNull(freezable);

            // A frozen object cannot be modified, so callers get a modifiable clone. An unfrozen
            // argument is returned as is and stays shared with the caller.
            return freezable.IsFrozen
                ? (T)freezable.CloneCurrentValue()
                : freezable;
        }

        /// <summary>
        /// Ensures that the given object is not frozen on successful return.
        /// </summary>
        /// <returns>
        /// Null if <paramref name="freezable"/> is null; the original object if
        /// it's unfrozen; an object equivalent to <paramref name="freezable"/>
        /// that is unfrozen otherwise.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The object could not be cloned.
        /// </exception>
        [return: NotNullIfNotNull(nameof(freezable))]
        public static T? EnsureUnfrozenOrNull<T>(this T? freezable)
            where T : Freezable
        {
            return freezable is not null
                ? freezable.EnsureUnfrozen()
                : null;
        }

        /// <summary>
        /// Returns an object that is frozen and equivalent to the given one.
        /// </summary>
        /// <returns>
        /// The original object if it's frozen; an independent clone of it that
        /// is frozen otherwise.
        /// </returns>
        public static T ToFrozen<T>(this T freezable)
            where T : Freezable
        {
            Validate.IsNotNull(freezable);

            // Unlike EnsureFrozen, the caller's unfrozen object is never frozen itself. It stays
            // modifiable, and the frozen result is a separate clone.
            if (freezable.IsFrozen)
            {
                return freezable;
            }
            else
            {
                var clone = (T)freezable.CloneCurrentValue();
                clone.Freeze();
                return clone;
            }
        }
    }
}
