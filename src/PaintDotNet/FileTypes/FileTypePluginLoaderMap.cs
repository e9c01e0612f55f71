using PaintDotNet.AppModel;
using PaintDotNet.FileTypes.Compatibility;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Chooses how each file type plugin's assembly is loaded: through the compatibility shim that
/// claims it (the PDF plugin's), or else with the default loader.
/// </summary>
internal sealed class FileTypePluginLoaderMap
    : PluginLoaderMap
{
    public FileTypePluginLoaderMap()
        : base(
            PluginType.FileType,
            new DefaultFileTypePluginLoader(),
            [new PdfFileTypePluginShim()])
    {
    }
}
