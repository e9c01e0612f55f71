namespace PaintDotNet;

/// <summary>
/// Made by a plugin (or its wrapper) that gives its support info itself instead of through a
/// <see cref="PluginSupportInfoAttribute"/>.
/// </summary>
public interface IPluginSupportInfoProvider
{
    IPluginSupportInfo GetPluginSupportInfo();
}
