using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

unsafe partial struct CD2D1GeometrySinkCcw
{
    /// <summary>
    /// Like the other segment methods: once an earlier call has failed every call is ignored, and
    /// a failure is kept until Close reports it. The pointer is reinterpreted as the managed
    /// segment type, whose layout is that of the native struct.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddArc(D2D1_ARC_SEGMENT* arc)
    {
        if (Exception is null)
        {
            try
            {
                GetObject().AddArc(in *(ArcSegment*)arc);
            }
            catch (Exception exception)
            {
                Exception = exception;
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddBezier(D2D1_BEZIER_SEGMENT* bezier)
    {
        if (Exception is null)
        {
            try
            {
                GetObject().AddBezier(in *(BezierSegment*)bezier);
            }
            catch (Exception exception)
            {
                Exception = exception;
            }
        }
    }
}
