namespace PaintDotNet.Functional
{
    /// <summary>
    /// An action as a type: a struct implementing it carries its arguments as fields, and a method
    /// generic over the action runs it without a delegate or closure allocation.
    /// </summary>
    public interface IAction
    {
        void Invoke();
    }

    /// <summary>
    /// An action with one argument, supplied by the code that runs it.
    /// </summary>
    public interface IAction<in T>
    {
        void Invoke(T arg);
    }
}

namespace PaintDotNet.Functional
{
    /// <summary>
    /// An action on a value in place: the code that runs it passes a reference to the value, which
    /// the action may change.
    /// </summary>
    public interface IActionByRef<T>
    {
        void Invoke(ref T arg);
    }
}

namespace PaintDotNet.Functional
{
    /// <summary>
    /// A function as a type, like <see cref="IAction{T}"/>, that returns a result.
    /// </summary>
    public interface IFunc<in T, out TResult>
    {
        TResult Invoke(T arg);
    }
}
