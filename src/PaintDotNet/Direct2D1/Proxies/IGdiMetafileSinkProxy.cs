/*
 * Wraps an IGdiMetafileSink so that each record reaches the wrapped sink only after a disposal
 * check; the constructor checks the wrapped sink once.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IGdiMetafileSinkProxy : ObjectRefProxy<IGdiMetafileSink>, IGdiMetafileSink
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGdiMetafileSinkProxy(IGdiMetafileSink objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ProcessRecord(GdiMetafileRecordType recordType, ReadOnlySpan<byte> recordData, uint flags) { VerifyNotDisposed(); this.InnerRef.ProcessRecord(recordType, recordData, flags); }
}
