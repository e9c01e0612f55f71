/*
 * A disposable source that yields a sequence of IPTC property items.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IIptcDecoder
        : IDisposable
    {
        IEnumerable<IptcPropertyItem> GetIptcPropertyItems();
    }
}
