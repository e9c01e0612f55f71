/*
 * Declares a sink that custom code may implement; it receives each record of a streamed metafile
 * as a record type, its raw bytes and flags.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[CustomImplementationAllowed]
[NativeInterface<ID2D1GdiMetafileSink1>]
public unsafe interface IGdiMetafileSink
    : IObjectRef
{
    void ProcessRecord(GdiMetafileRecordType recordType, ReadOnlySpan<byte> recordData, uint flags);
}
