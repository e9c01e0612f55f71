/*
 * Disposable sink that takes a whole list of IPTC property items at once.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IIptcEncoder
        : IDisposable
    {
        void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems);
    }
}
