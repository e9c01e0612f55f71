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
