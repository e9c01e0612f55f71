using PaintDotNet.Windows;
using System.Windows.Forms;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Context handed to a plugin when it builds save options for a document.
    /// </summary>
    public interface ICreateSaveOptionsForDocumentContext1
    {
        /// <summary>
        /// Gets the <see cref="IReadOnlyFileTypeDocument"/> that the save options will be saved to.
        /// </summary>
        IReadOnlyFileTypeDocument Document { get; }

        /// <summary>
        /// Gets the proposed save options.
        /// </summary>
        IFileTypeSaveOptions ProposedOptions { get; }

        /// <summary>
        /// Gets the metadata that was used when the document was loaded from disk.
        /// </summary>
        IReadOnlyFileTypePropertyBag MetadataFromLoad { get; }
    }
}
