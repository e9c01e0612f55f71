namespace PaintDotNet.Runtime.Loader;

internal enum LoadContextType
{
    /// <summary>
    /// Metadata contexts only inspect assemblies; their code cannot run.
    /// </summary>
    Assembly = 0,
    Metadata = 1,
    // Older names of Assembly, as the plugins' compatibility shims use them: the plugin's own
    // (isolated) context, one per plugin assembly, whose code runs.
    Isolated = Assembly,
    PerAssemblyIsolated = Assembly
}
