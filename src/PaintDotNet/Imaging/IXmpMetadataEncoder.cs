using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A null packet and a packet with wrapper type None are treated differently: the first writes
    /// no metadata, the second throws.
    /// </summary>
    internal interface IXmpMetadataEncoder
        : IDisposable
    {
        /// <summary>
        /// Encodes the given XMP packet as XMP metadata.
        /// </summary>
        /// <param name="xmpPacket">The XMP packet to encode. Pass null to indicate no metadata should be encoded.</param>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="xmpPacket" />.<see cref="XmpPacket.PacketType"/> is <see cref="XmpPacketWrapperType.None"/>.
        /// </exception>
        void CommitXmpPacket(XmpPacket xmpPacket);
    }
}
