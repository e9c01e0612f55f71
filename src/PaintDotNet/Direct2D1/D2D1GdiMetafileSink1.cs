/*
 * Wraps a native Direct2D GDI metafile sink so managed code can pass metafile records to it
 * through IGdiMetafileSink, with failures reported through an exception tunnel.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Gdi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GdiMetafileSink1>]
    internal partial class D2D1GdiMetafileSink1
        : ComObjectRef,
          IGdiMetafileSink
    {
        public unsafe D2D1GdiMetafileSink1(ID2D1GdiMetafileSink1* pObject)
            : base((IUnknown*)(PID2D1GdiMetafileSink1)pObject)
        {
        }

        public unsafe void ProcessRecord(
            GdiMetafileRecordType recordType,
            ReadOnlySpan<byte> recordData,
            uint flags)
        {
            using var self = AcquireSelfHandle();

            // Pins the record bytes so the native call gets a stable pointer; for an empty span
            // the pointer is null and the length passed is zero.
            fixed (byte* pRecordData = &recordData.GetPinnableReference())
            {
                using (ExceptionTunnel tunnel = new ExceptionTunnel())
                {
                    // The record type enum and the span length are both passed as uint, as the
                    // native method takes them.
                    HRESULT hr = self.pD2D1GdiMetafileSink1->ProcessRecord(
                        (uint)recordType,
                        pRecordData,
                        (uint)recordData.Length,
                        flags);

                    tunnel.ThrowOnError(hr);
                }
            }
        }
    }
}
