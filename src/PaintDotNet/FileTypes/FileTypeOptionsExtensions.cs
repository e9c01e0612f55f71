namespace PaintDotNet.FileTypes;

internal static class FileTypeOptionsExtensions
{
    /// <summary>
    /// The options as a frozen object: these same options when they are frozen already, else a
    /// frozen copy (the options passed stay as they were).
    /// </summary>
    public static FileTypeOptions ToFrozen(this FileTypeOptions options)
    {
        if (options.IsFrozen)
        {
            return options;
        }

        FileTypeOptions frozen = options with { };
        frozen.Freeze();
        return frozen;
    }
}
