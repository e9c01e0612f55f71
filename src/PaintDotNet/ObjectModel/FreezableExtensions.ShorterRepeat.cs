/*
 * Helpers for getting a frozen or a mutable Freezable. They differ in whether the caller's object
 * is changed. FreezeIf and EnsureFrozen freeze the given instance in place when they can. ToFrozen
 * and EnsureUnfrozen instead return a clone of the current value whenever the frozen state must
 * change.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Serialization;
using PaintDotNet.Serialization.Fast;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class FreezableExtensions
    {
        public static T FreezeIf<T>(this T freezable, bool freeze)
            where T : Freezable
        {
            // A null freezable is returned unchanged. Freeze throws InvalidOperationException when
            // CanFreeze is false.
            if (freeze && freezable is not null)
            {
                freezable.Freeze();
            }

            return freezable;
        }

        public static T EnsureFrozen<T>(this T freezable)
            where T : Freezable
        {
            Validate.IsNotNull(freezable, nameof(freezable));

            if (freezable.IsFrozen)
            {
                return freezable;
            }
            else
            {
                // CanFreeze is false when, for example, a property is data-bound or animated.
                // CloneCurrentValue then copies current values into a new instance. If that clone
                // still cannot freeze, Freeze throws.
                bool c = freezable.CanFreeze;
                T c2 = c ? freezable : (T)freezable.CloneCurrentValue();
                c2.Freeze();
                return c2;
            }
        }

        [return: NotNullIfNotNull("freezable")]
        public static T? EnsureFrozenOrNull<T>(this T? freezable)
            where T : Freezable => freezable is not null ? freezable.EnsureFrozen() : null;

        public static T EnsureUnfrozen<T>(this T freezable)
            where T : Freezable
        {
            Validate.IsNotNull(freezable, nameof(freezable));
            // A frozen input is cloned into an editable copy. An unfrozen input is returned as the
            // same instance, so edits affect the caller's object.
            return freezable.IsFrozen ? (T)freezable.CloneCurrentValue() : freezable;
        }

        [return: NotNullIfNotNull("freezable")]
        public static T? EnsureUnfrozenOrNull<T>(this T? freezable)
            where T : Freezable => freezable is not null ? freezable.EnsureUnfrozen() : default;

        public static T ToFrozen<T>(this T freezable)
            where T : Freezable
        {
            Validate.IsNotNull(freezable, nameof(freezable));

            // Unlike EnsureFrozen, this never freezes the input itself, so an unfrozen original
            // stays editable and the caller receives a frozen copy.
            if (!freezable.IsFrozen)
            {
                T clone = (T)freezable.CloneCurrentValue();
                clone.Freeze();
                return clone;
            }
            else
            {
                return freezable;
            }
        }
    }
}
