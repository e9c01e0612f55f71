/*
 * Handled-event arguments that also carry a payload of type T, fixed at construction.
 */
namespace PaintDotNet;

internal sealed class HandledEventArgs<T>
    : HandledEventArgs
{
    private readonly T data;

    public T Data => this.data;

    public HandledEventArgs(bool handled, T data)
        : base(handled)
    {
        this.data = data;
    }
}
