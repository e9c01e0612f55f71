using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal interface IIptcMetadataDecoder
    : IDisposable
{
    /// <summary>
    /// The IPTC records of the file; empty when it has none.
    /// </summary>
    IEnumerable<IptcPropertyItem> GetIptcPropertyItems();
}
