using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet;

public sealed partial class PluginSupportInfo
{
    /// <summary>
    /// A snapshot of a plugin's info. Each part is read on its own, and a part whose getter fails
    /// (the plugin's code) is left empty instead of failing the whole copy; critical exceptions
    /// pass through.
    /// </summary>
    private static IPluginSupportInfo CopyWithErrorHandling(IPluginSupportInfo source)
    {
        ArgumentNullException.ThrowIfNull(source);
        return new PluginSupportInfoImpl
        {
            DisplayName = TryGet(source, static s => s.DisplayName),
            Author = TryGet(source, static s => s.Author),
            Copyright = TryGet(source, static s => s.Copyright),
            Version = TryGet(source, static s => s.Version),
            WebsiteUri = TryGet(source, static s => s.WebsiteUri),
        };
    }

    private static T? TryGet<T>(IPluginSupportInfo source, Func<IPluginSupportInfo, T?> getter)
        where T : class
    {
        try
        {
            return getter(source);
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            return null;
        }
    }
}
