using System.Collections.Generic;

namespace PaintDotNet.AppModel;

/// <summary>
/// Where the program finds things on disk.
/// </summary>
public interface IFileSystemService
{
    /// <summary>
    /// Every folder plugins are loaded from, of every plugin type; folders that do not exist are
    /// listed too.
    /// </summary>
    IEnumerable<PluginDirectoryInfo> GetPluginDirectoryInfos();
}
