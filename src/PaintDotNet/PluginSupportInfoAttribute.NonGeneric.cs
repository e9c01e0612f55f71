using System;

namespace PaintDotNet;

/// <summary>
/// Marks an assembly or a plugin class with its support info: an instance of the given type,
/// which implements <see cref="IPluginSupportInfo"/> and has a public constructor without
/// parameters, made once when the attribute is read.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class PluginSupportInfoAttribute
    : Attribute,
      IPluginSupportInfo
{
    private readonly IPluginSupportInfo pluginSupportInfo;

    public PluginSupportInfoAttribute(Type pluginSupportInfoType)
    {
        ArgumentNullException.ThrowIfNull(pluginSupportInfoType);

        if (!typeof(IPluginSupportInfo).IsAssignableFrom(pluginSupportInfoType))
        {
            throw new ArgumentException($"{pluginSupportInfoType.FullName} does not implement {nameof(IPluginSupportInfo)}", nameof(pluginSupportInfoType));
        }

        this.pluginSupportInfo = (IPluginSupportInfo)Activator.CreateInstance(pluginSupportInfoType)!;
    }

    public string? DisplayName => this.pluginSupportInfo.DisplayName;

    public string? Author => this.pluginSupportInfo.Author;

    public string? Copyright => this.pluginSupportInfo.Copyright;

    public Version? Version => this.pluginSupportInfo.Version;

    public Uri? WebsiteUri => this.pluginSupportInfo.WebsiteUri;
}
