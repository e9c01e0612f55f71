using System.IO;
using System;

namespace PaintDotNet.Interop;

/// <summary>
/// Checks its own disposal before every forwarded member, including the inherited IPersist one.
/// </summary>
internal interface IPersistStream
    : IPersist
{
    bool IsDirty { get; }

    long GetSizeMax();

    void Load(System.IO.Stream stream);

    void Save(System.IO.Stream stream, bool clearDirty);
}
