using System.IO;
using System.Runtime.Serialization;

namespace PaintDotNet.Serialization
{
    /// <summary>
    /// A serializable object whose bulk data (pixel rows, array contents) is written after the
    /// object graph rather than inside it. While the graph is written or read, the object finds a
    /// <see cref="DeferredFormatter"/> in the streaming context and registers itself with
    /// <see cref="DeferredFormatter.AddDeferredObject"/>; the formatter then calls back here, in
    /// registration order, to write or read the raw data on the same stream.
    /// </summary>
    public interface IDeferredSerializable
        : ISerializable
    {
        void FinishSerialization(Stream output, DeferredFormatter formatter);

        void FinishDeserialization(Stream input, DeferredFormatter formatter);
    }
}
