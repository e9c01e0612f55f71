/*
 * Classifies plugin raw data as an assembly (0) or anything else (1).
 */
namespace PaintDotNet.AppModel;

internal enum PluginRawDataType
{
    Assembly = 0,
    Other = 1
}
