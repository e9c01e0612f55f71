/*
 * A disposable writer that commits a single XMP packet.
 */
using System;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IXmpEncoder
        : IDisposable
    {
        void CommitXmpPacket(XmpPacket xmpPacket);
    }
}
