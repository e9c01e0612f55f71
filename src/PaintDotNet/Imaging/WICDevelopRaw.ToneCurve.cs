using System;
using System.Collections.Generic;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

partial class WICDevelopRaw
{
    /// <summary>
    /// The native tone curve is a count followed by that many points in place, so the getter asks
    /// for the size first and then reads into a buffer of that size; the setter lays the points out
    /// the same way. The managed point has the native point's layout (two doubles).
    /// </summary>
    public unsafe IReadOnlyList<RawToneCurvePoint> ToneCurve
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            uint cbActual;
            windowsObject.pWICDevelopRaw->GetToneCurve(0, null, &cbActual).ThrowOnError();

            byte[] buffer = new byte[Math.Max(cbActual, (uint)sizeof(WICRawToneCurve))];
            fixed (byte* pBuffer = buffer)
            {
                WICRawToneCurve* pToneCurve = (WICRawToneCurve*)pBuffer;
                windowsObject.pWICDevelopRaw->GetToneCurve((uint)buffer.Length, pToneCurve, &cbActual).ThrowOnError();

                int count = checked((int)pToneCurve->cPoints);
                return new ReadOnlySpan<RawToneCurvePoint>((RawToneCurvePoint*)&pToneCurve->aPoints, count).ToArray();
            }
        }

        set
        {
            ArgumentNullException.ThrowIfNull(value);
            using var windowsObject = AcquireSelfHandle();

            int count = value.Count;
            // sizeof(WICRawToneCurve) holds the first point; each further point adds one more.
            int cbToneCurve = sizeof(WICRawToneCurve) + (Math.Max(count, 1) - 1) * sizeof(WICRawToneCurvePoint);
            byte[] buffer = new byte[cbToneCurve];
            fixed (byte* pBuffer = buffer)
            {
                WICRawToneCurve* pToneCurve = (WICRawToneCurve*)pBuffer;
                pToneCurve->cPoints = (uint)count;
                RawToneCurvePoint* pPoints = (RawToneCurvePoint*)&pToneCurve->aPoints;
                for (int i = 0; i < count; ++i)
                {
                    pPoints[i] = value[i];
                }

                windowsObject.pWICDevelopRaw->SetToneCurve((uint)cbToneCurve, pToneCurve).ThrowOnError();
            }
        }
    }
}
