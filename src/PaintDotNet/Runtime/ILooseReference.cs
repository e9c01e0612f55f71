namespace PaintDotNet.Runtime
{
    /// <summary>
    /// A reference that does not by itself keep its target alive for good (a weak or a soft
    /// reference); <see cref="Target"/> is null once the target has been let go and collected.
    /// </summary>
    internal interface ILooseReference
    {
        object? Target { get; }
    }

    internal interface ILooseReference<out T>
        : ILooseReference
        where T : class
    {
        new T? Target { get; }
    }
}
