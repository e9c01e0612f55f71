/*
 * Extends IObjectRef with a read-only, strongly typed Value.
 */
namespace PaintDotNet.ComponentModel
{
    public interface IValueRef<T>
        : IObjectRef
    {
        T Value { get; }
    }
}
