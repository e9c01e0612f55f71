/*
 * Disposable source that yields a sequence of IPTC property items.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IIptcDecoder
        : IDisposable
    {
        IEnumerable<IptcPropertyItem> GetIptcPropertyItems();
    }
}
