/*
 * Filters the service's plugin directories down to those of a single plugin type.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace PaintDotNet.AppModel;

public static class FileSystemServiceExtensions
{
    public static IEnumerable<PluginDirectoryInfo> GetPluginDirectoryInfos(this IFileSystemService service, PluginType type)
    {
        Validate.IsNotNull(service, nameof(service));

        // The null check runs at call time, but Where is deferred, so the directory list is not
        // read until the caller enumerates.
        return service.GetPluginDirectoryInfos().Where(info => info.Type == type);
    }
}
