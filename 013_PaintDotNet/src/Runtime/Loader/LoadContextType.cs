namespace PaintDotNet.Runtime.Loader;

internal enum LoadContextType
{
    /// <summary>
    /// Metadata contexts only inspect assemblies; their code cannot run.
    /// </summary>
    Assembly = 0,
    Metadata = 1
}
