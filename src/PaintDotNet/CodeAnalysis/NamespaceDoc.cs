namespace PaintDotNet.CodeAnalysis
{
    /// <summary>
    /// The namespace of the program's code-analysis helpers, which the task classes and the GDI
    /// helpers import; none of their members is in use yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
