/*
 * Wraps a Freezable so the held value is either frozen or null. The constructor runs
 * EnsureFrozenOrNull, which may swap in a frozen clone, and implicit conversions go both ways.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal readonly struct Frozen<T>
        where T : Freezable
    {
        private readonly T? value;

        public T? Value => this.value;

        public Frozen(T? value)
        {
            this.value = FreezableExtensions.EnsureFrozenOrNull(value);
        }

        public static implicit operator Frozen<T>(T? value)
        {
            return new(value);
        }

        public static implicit operator T?(Frozen<T> frozen)
        {
            return frozen.Value;
        }
    }
}
