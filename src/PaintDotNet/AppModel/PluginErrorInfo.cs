using System;
using System.Reflection;

namespace PaintDotNet.AppModel;

/// <summary>
/// One plugin load failure: which kind of plugin, the file (or assembly) and type it came from
/// when known, and the error.
/// </summary>
internal sealed class PluginErrorInfo
{
    public PluginType PluginType { get; }

    /// <summary>
    /// The plugin file's path; taken from the assembly's location when only the assembly is known,
    /// and null for an assembly that was not loaded from a file.
    /// </summary>
    public string? FilePath { get; }

    public Assembly? Assembly { get; }

    public Type? Type { get; }

    public Exception Error { get; }

    public PluginErrorInfo(PluginType pluginType, Assembly? assembly, Type? type, Exception error)
        : this(pluginType, GetLocation(assembly), assembly, type, error)
    {
    }

    public PluginErrorInfo(PluginType pluginType, string? filePath, Type? type, Exception error)
        : this(pluginType, filePath, type?.Assembly, type, error)
    {
    }

    private PluginErrorInfo(PluginType pluginType, string? filePath, Assembly? assembly, Type? type, Exception error)
    {
        ArgumentNullException.ThrowIfNull(error);
        this.PluginType = pluginType;
        this.FilePath = string.IsNullOrEmpty(filePath) ? null : filePath;
        this.Assembly = assembly;
        this.Type = type;
        this.Error = error;
    }

    private static string? GetLocation(Assembly? assembly)
    {
        if (assembly is null || assembly.IsDynamic)
        {
            return null;
        }

        try
        {
            return assembly.Location;
        }
        catch (NotSupportedException)
        {
            return null;
        }
    }
}
