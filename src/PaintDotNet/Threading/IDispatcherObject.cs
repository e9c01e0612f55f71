namespace PaintDotNet.Threading;

/// <summary>
/// An object that belongs to one dispatcher's thread: its members are used on that thread, and
/// other threads reach it through <see cref="Dispatcher"/>.
/// </summary>
public interface IDispatcherObject
{
    IDispatcher Dispatcher { get; }
}
