using PaintDotNet.AppModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The options a file type is made with (its extensions and abilities).
/// </summary>
public interface IFileTypeOptions1
    : IPluginOptions,
      IFileTypeInfoOptionsCommon
{
}
