namespace PaintDotNet.Plugins.Compatibility;

/// <summary>
/// Names the assembly that holds the plugins' compatibility detours: the IL transforms add a
/// reference to it (typeof(AssemblyServices).Assembly) and point the detoured calls at it. In this
/// build the detours are part of the editor's own assembly.
/// </summary>
internal static class AssemblyServices
{
}
