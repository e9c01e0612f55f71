using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal interface IIptcMetadataEncoder
    : IDisposable
{
    /// <summary>
    /// Writes the given IPTC records to the file's metadata, all at once.
    /// </summary>
    void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems);
}
