namespace PaintDotNet.FileTypes;

internal static partial class FileTypeInfoOptionsCommon1Extensions
{
    extension(IFileTypeInfoOptionsCommon1 self)
    {
        /// <summary>
        /// True when the file type cannot be read, that is, it lists no load extensions. The Open
        /// dialog leaves such types out of its filter, since only the others can be loaded.
        /// </summary>
        public bool IsReadOnly => !self.SupportsLoading;
    }
}
