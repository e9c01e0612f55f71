/*
 * Immutable pairing of a native module handle with its file path; neither value is checked.
 */
namespace PaintDotNet.SystemLayer;

internal readonly struct ProcessModuleInfo
{
    public ProcessModuleInfo(nint hModule, string filePath)
    {
        HModule = hModule;
        FilePath = filePath;
    }

    public nint HModule { get; }

    public string FilePath { get; }
}
