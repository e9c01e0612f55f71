/*
 * Callback that receives a format ID and a data size, plus an action that accepts the bytes as an
 * extent pointer.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Gdi
{
    internal unsafe delegate void GetDataIndirectCallback(
        uint formatID,
        nint dataSize,
        Action<ExtentPtr<byte>> dataCallback);
}
