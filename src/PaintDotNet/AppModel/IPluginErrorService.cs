/*
 * Collects plugin load errors and exposes them afterwards. An error can be reported as an assembly
 * and type, as a file path, or as a prebuilt PluginErrorInfo record. AnyPluginLoadErrors and
 * GetPluginLoadErrors read back what was collected, and GetLocalizedEffectErrorMessage formats one
 * record as a localized effect error message.
 */
using System;
using System.Reflection;

namespace PaintDotNet.AppModel;

internal interface IPluginErrorService
{
    void ReportPluginLoadError(PluginType pluginType, Assembly assembly, Type type, Exception error);

    void ReportPluginLoadError(PluginType pluginType, string filePath, Exception error);

    void ReportPluginLoadError(PluginErrorInfo errorInfo);

    string GetLocalizedEffectErrorMessage(PluginErrorInfo errorInfo);

    bool AnyPluginLoadErrors { get; }
    PluginErrorInfo[] GetPluginLoadErrors();
}
