/*
 * Declares the read-only settings of a stroke: end and dash caps, the join and miter limit, and
 * the dash pattern with its offset.
 */
using System.Collections.Generic;
using PaintDotNet.Interop;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd9069d-12e2-11dc-9fed-001143a055f9")]
    [PreferDerivedInterface(typeof(IStrokeStyle1))]
    public interface IStrokeStyle
        : IResource
    {
        CapStyle DashCap { get; }

        /// <summary>
        /// Dash and gap lengths alternate and are multiples of the stroke width, so {2, 1} at width
        /// 3 draws dashes 6 units long with gaps of 3.
        /// </summary>
        IReadOnlyList<float> Dashes { get; }

        float DashOffset { get; }

        DashStyle DashStyle { get; }

        CapStyle EndCap { get; }

        LineJoin LineJoin { get; }

        float MiterLimit { get; }

        CapStyle StartCap { get; }
    }
}
