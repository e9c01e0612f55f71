using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Wraps a Freezable so the held value is always frozen or null. The constructor, and the
    /// implicit conversion from T, run EnsureFrozenOrNull, which may freeze the caller's instance
    /// in place. A default struct holds null.
    /// </summary>
    internal readonly struct Frozen<T>
        where T : Freezable
    {
        private readonly T value;

        public T Value => this.value;

        public Frozen(T value)
        {
            this.value = value.EnsureFrozenOrNull();
        }

        public static implicit operator Frozen<T>(T value) => new Frozen<T>(value);
        public static implicit operator T(Frozen<T> frozen) => frozen.Value;
    }
}
