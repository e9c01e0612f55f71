using PaintDotNet.AppModel;

namespace PaintDotNet;

/// <summary>
/// A file type as the classic file types service lists it: the plugin's info with the classic
/// options (the extensions it loads and saves), and the one classic FileType made for it.
/// </summary>
internal interface IFileTypeInfo
    : IPluginInfo
{
    FileTypeOptions Options { get; }

    FileType GetInstance();
}
