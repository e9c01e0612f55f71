using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal interface ICustomMetadataEncoder
    : IDisposable
{
    /// <summary>
    /// Writes the given format-specific items to the file's metadata, all at once.
    /// </summary>
    void CommitCustomPropertyItems(IReadOnlyList<CustomPropertyItem> propertyItems);
}
