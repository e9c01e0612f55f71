/*
 * Two immutable value types that pair a plugin type, an install category and a path. The assembly
 * form is internal; the directory form is public, but its InstallCategory stays internal, so
 * outside code sees only Type and Path.
 */
using System;

#nullable enable

namespace PaintDotNet.AppModel;

internal readonly struct PluginAssemblyInfo
{
    public PluginType Type { get; }

    public PluginInstallCategory InstallCategory { get; }

    public string Path { get; }

    internal PluginAssemblyInfo(
        PluginType type,
        PluginInstallCategory installCategory,
        string path)
    {
        this.Type = type;
        this.InstallCategory = installCategory;
        this.Path = path;
    }
}

public readonly struct PluginDirectoryInfo
{
    public PluginType Type { get; }

    internal PluginInstallCategory InstallCategory { get; }

    public string Path { get; }

    internal PluginDirectoryInfo(
        PluginType type,
        PluginInstallCategory installCategory,
        string path)
    {
        this.Type = type;
        this.InstallCategory = installCategory;
        this.Path = path;
    }
}
