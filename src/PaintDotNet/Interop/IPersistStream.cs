/*
 * Managed shape of COM IPersistStream, with streams as System.IO.Stream and the dirty check as a
 * property.
 */
using System.IO;
using System;

namespace PaintDotNet.Interop;

// Members as forwarded by IComObjectRefProxyFactory.cs.
internal interface IPersistStream
    : IPersist
{
    bool IsDirty { get; }

    long GetSizeMax();

    void Load(System.IO.Stream stream);

    void Save(System.IO.Stream stream, bool clearDirty);
}
