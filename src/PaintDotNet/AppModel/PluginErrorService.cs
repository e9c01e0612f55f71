using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;

namespace PaintDotNet.AppModel;

/// <summary>
/// The app-wide list of plugin load failures. Plugin collections load on several threads at once,
/// so reports may arrive concurrently; they are kept in the order they arrived.
/// </summary>
internal sealed class PluginErrorService
    : IPluginErrorService
{
    public static PluginErrorService Instance { get; } = new PluginErrorService();

    private readonly ConcurrentQueue<PluginErrorInfo> errors = new();

    private PluginErrorService()
    {
    }

    public void ReportPluginLoadError(PluginType pluginType, Assembly assembly, Type type, Exception error)
    {
        this.ReportPluginLoadError(new PluginErrorInfo(pluginType, assembly, type, error));
    }

    public void ReportPluginLoadError(PluginType pluginType, string filePath, Exception error)
    {
        this.ReportPluginLoadError(new PluginErrorInfo(pluginType, filePath, null, error));
    }

    public void ReportPluginLoadError(PluginErrorInfo errorInfo)
    {
        ArgumentNullException.ThrowIfNull(errorInfo);
        this.errors.Enqueue(errorInfo);
    }

    public bool AnyPluginLoadErrors => !this.errors.IsEmpty;

    public PluginErrorInfo[] GetPluginLoadErrors()
    {
        return this.errors.ToArray();
    }

    /// <summary>
    /// The file, the type and then the error. A block with no message of its own is described by
    /// its localized reasons; any other error by its full text, so the details stay available.
    /// </summary>
    public string GetLocalizedEffectErrorMessage(PluginErrorInfo errorInfo)
    {
        ArgumentNullException.ThrowIfNull(errorInfo);

        StringBuilder sb = new();

        if (errorInfo.FilePath is not null)
        {
            sb.AppendLine(errorInfo.FilePath);
        }

        if (errorInfo.Type is not null)
        {
            sb.AppendLine(errorInfo.Type.FullName);
        }

        if (errorInfo.Error is BlockedPluginException blockedEx && !blockedEx.HasCustomMessage)
        {
            foreach (string reason in PluginBlockReasonUtil.GetStrings(blockedEx.Reason))
            {
                sb.AppendLine(reason);
            }
        }
        else
        {
            sb.AppendLine(errorInfo.Error.ToString());
        }

        return sb.ToString();
    }
}
