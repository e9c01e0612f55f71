using PaintDotNet.PropertySystem;
using PaintDotNet.Windows;
using System.Windows.Forms;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Context handed to a plugin when it builds the save properties for a document.
    /// </summary>
    public interface ICreateSavePropertiesForDocumentContext1
    {
        /// <summary>
        /// Gets the <see cref="IReadOnlyFileTypeDocument"/> that the properties will be saved to.
        /// </summary>
        IReadOnlyFileTypeDocument Document { get; }

        /// <summary>
        /// Gets the proposed properties.
        /// </summary>
        PropertyCollection ProposedProperties { get; }

        /// <summary>
        /// Gets the metadata that was used when the document was loaded from disk.
        /// </summary>
        IReadOnlyFileTypePropertyBag MetadataFromLoad { get; }
    }
}
