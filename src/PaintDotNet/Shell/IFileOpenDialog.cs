/*
 * Adds open options: require existing files, allow multiple selection, and read the chosen names.
 */
namespace PaintDotNet.Shell
{
    internal interface IFileOpenDialog
        : IFileDialog
    {
        bool CheckFileExists { get; set; }

        bool Multiselect { get; set; }

        string[] FileNames { get; }
    }
}
