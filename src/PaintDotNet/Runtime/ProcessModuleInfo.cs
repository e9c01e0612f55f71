/*
 * Pairs a loaded module handle with its file path.
 */
namespace PaintDotNet.Runtime;

internal readonly struct ProcessModuleInfo(nint /* HMODULE */ hModule, string filePath)
{
    public nint /* HMODULE */ HModule { get; } = hModule;
    public string FilePath { get; } = filePath;
}
