/*
 * Carries a modern save options object inside a classic SaveConfigToken so it can travel through
 * classic save paths. The public constructor keeps the given object by reference. Clone gives the
 * copy its own cloned options, so later edits to one token do not reach the other.
 */
namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class FileTypeSaveOptionsToSaveConfigTokenAdapter
        : SaveConfigToken
    {
        private readonly IFileTypeSaveOptions saveOptions;

        public FileTypeSaveOptionsToSaveConfigTokenAdapter(IFileTypeSaveOptions saveOptions)
        {
            this.saveOptions = saveOptions;
        }

        private FileTypeSaveOptionsToSaveConfigTokenAdapter(FileTypeSaveOptionsToSaveConfigTokenAdapter copyMe)
        {
            this.saveOptions = copyMe.saveOptions.Clone();
        }

        public IFileTypeSaveOptions SaveOptions => saveOptions;

        public override object Clone()
        {
            return new FileTypeSaveOptionsToSaveConfigTokenAdapter(this);
        }
    }
}
