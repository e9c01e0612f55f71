using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.AppModel;

/// <summary>
/// Describes a loaded plugin (an effect or a file type): its name, its class, the assembly that
/// holds it, and who made it.
/// </summary>
public interface IPluginInfo
    : IObjectRef,
      IEquatable<IPluginInfo>,
      IInternalImpl
{
    PluginType PluginType { get; }

    string Name { get; }

    /// <summary>
    /// The plugin's class.
    /// </summary>
    Type Type { get; }

    /// <summary>
    /// The path of the assembly that holds the plugin's class.
    /// </summary>
    string AssemblyLocation { get; }

    IPluginSupportInfo SupportInfo { get; }

    /// <summary>
    /// Whether the plugin comes with the program rather than from the plugin folders.
    /// </summary>
    bool IsBuiltIn { get; }
}
