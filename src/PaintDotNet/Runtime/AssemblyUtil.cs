using System.IO;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;

namespace PaintDotNet.Runtime;

/// <summary>What the plugin scan asks of an assembly file or a loaded assembly.</summary>
internal static class AssemblyUtil
{
    /// <summary>
    /// True when a deps.json file (the .NET dependency manifest) stands beside the assembly under
    /// its name: the assembly then declares its own dependencies.
    /// </summary>
    public static bool DoesAssemblyHaveDepsJson(string assemblyPath)
    {
        ArgumentException.ThrowIfNullOrEmpty(assemblyPath);
        return File.Exists(Path.ChangeExtension(assemblyPath, ".deps.json"));
    }

    /// <summary>
    /// True when the file is a PE image with .NET metadata (a managed assembly), false for a native
    /// DLL, a file that is not a PE image, or one that cannot be read.
    /// </summary>
    public static bool IsManagedDll(string filePath)
    {
        ArgumentException.ThrowIfNullOrEmpty(filePath);
        try
        {
            using FileStream stream = new(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using PEReader reader = new(stream);
            return reader.HasMetadata && reader.GetMetadataReader().IsAssembly;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or BadImageFormatException or InvalidOperationException)
        {
            return false;
        }
    }

    /// <summary>The assembly name recorded in the file, or null when it is no readable assembly.</summary>
    public static AssemblyName? TryGetAssemblyName(string assemblyPath)
    {
        ArgumentException.ThrowIfNullOrEmpty(assemblyPath);
        try
        {
            return AssemblyName.GetAssemblyName(assemblyPath);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or BadImageFormatException or ArgumentException)
        {
            return null;
        }
    }

    /// <summary>The assembly's version, 0.0.0.0 when it has none.</summary>
    public static Version GetVersion(Assembly assembly)
    {
        ArgumentNullException.ThrowIfNull(assembly);
        return assembly.GetName().Version ?? new Version(0, 0, 0, 0);
    }
}
