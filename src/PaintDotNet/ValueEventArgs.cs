using System;

namespace PaintDotNet
{
    /// <summary>
    /// Event arguments that carry one value, such as the new value of a property or the item
    /// that was added to a list.
    /// </summary>
    public class ValueEventArgs<T>
        : EventArgs
    {
        public T Value { get; }

        public ValueEventArgs(T value)
        {
            this.Value = value;
        }

        public static ValueEventArgs<T> Create(T value) => new ValueEventArgs<T>(value);
    }

    public delegate void ValueEventHandler<T>(object? sender, ValueEventArgs<T> e);
}
