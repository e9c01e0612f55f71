namespace PaintDotNet.AppModel;

/// <summary>
/// The kinds of plugin the program loads; each has its own folder and collection.
/// </summary>
public enum PluginType
{
    Effect,
    FileType,
}
