/*
 * A disposable reader of a single XMP packet, which may be null.
 */
using System;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IXmpDecoder
        : IDisposable
    {
        XmpPacket? TryGetXmpPacket();
    }
}
