using System.Reflection;

namespace PaintDotNet.Runtime;

internal static class AssemblyLocationExtensions
{
    /// <summary>
    /// The file the assembly was loaded from; empty for an assembly made in memory or loaded from
    /// bytes, which has no file.
    /// </summary>
    public static string GetAssemblyLocation(this Assembly assembly)
    {
        ArgumentNullException.ThrowIfNull(assembly);
        return assembly.IsDynamic ? string.Empty : assembly.Location;
    }
}
