/*
 * Sealed subclass through which the base's static members, such as the font name comparer, are
 * reached.
 */
using PaintDotNet.SystemLayer;

namespace PaintDotNet.DirectWrite
{
    internal sealed class DirectWriteFactory
        : DirectWriteFactory0
    {
        private DirectWriteFactory()
        {
        }
    }
}
