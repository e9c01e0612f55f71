namespace PaintDotNet;

/// <summary>
/// Pooled event data for a value that changed: the old value and the new one.
/// </summary>
public sealed class ValueChangedEventArgs<T>
    : PooledEventArgs<ValueChangedEventArgs<T>, T, T>
{
    public new static ValueChangedEventArgs<T> Get(T oldValue, T newValue) =>
        PooledEventArgs<ValueChangedEventArgs<T>, T, T>.Get(oldValue, newValue);

    public T OldValue => this.Value1;

    public T NewValue => this.Value2;
}
