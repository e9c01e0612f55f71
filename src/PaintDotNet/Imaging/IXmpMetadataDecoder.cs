/*
 * Disposable decoder contract with one method that tries to obtain an XMP packet.
 */
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal interface IXmpMetadataDecoder
        : IDisposable
    {
        XmpPacket TryGetXmpPacket();
    }
}
