/*
 * Marks a file type wrapper as built in while passing the inner file type, display name and
 * options straight to the wrapper base.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes
{
    internal abstract class BundledFileType<TSelf>
        : FileTypeWrapper<TSelf>
        where TSelf : BundledFileType<TSelf>
    {
        internal override bool IsBuiltIn => true;

        protected BundledFileType(
            IFileType innerFileType,
            string name,
            IFileTypeOptions options)
            : base(innerFileType, name, options)
        {
        }
    }
}
