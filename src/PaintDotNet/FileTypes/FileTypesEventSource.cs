using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The trace events of gathering the file types.
/// </summary>
internal static class FileTypesEventSource
{
    /// <summary>
    /// Marks the creation of the file types of one plugin type, named in the event.
    /// </summary>
    public static BeginEventScope BeginEnumeratePluginInfosFromPluginTypeScope(Type pluginType)
    {
        return Systrace.BeginEvent($"EnumeratePluginInfosFromPluginType({pluginType.FullName})");
    }
}
