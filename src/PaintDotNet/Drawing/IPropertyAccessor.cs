namespace PaintDotNet.Drawing;

/// <summary>
/// Reads and writes one property of a target (a Graphics' clip, its compositing mode, ...), so
/// that generic code can set it and put the old value back.
/// </summary>
internal interface IPropertyAccessor<TTarget, TValue>
{
    TValue Get(TTarget target);

    void Set(TTarget target, TValue newValue);
}
