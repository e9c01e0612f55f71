/*
 * A disposable sink that commits a read-only list of IPTC property items in one call.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IIptcEncoder
        : IDisposable
    {
        void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems);
    }
}
