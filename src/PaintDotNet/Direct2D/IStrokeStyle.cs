using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Encapsulates a stroke that's defined by the sequence of dashes and gaps that form it (the dash pattern),
    /// the end caps and line join behavior (see <see cref="LineJoin" />.
    /// </summary>
    [NativeInterfaceID("2cd9069d-12e2-11dc-9fed-001143a055f9")]
    public interface IStrokeStyle
        : IDirect2DResource
    {
        /// <summary>
        /// Gets the <see cref="CapStyle"/> applied to the end of each dash.
        /// </summary>
        CapStyle DashCap { get; }

        /// <summary>
        /// Gets the dash pattern.
        /// </summary>
        IReadOnlyList<float> Dashes { get; }

        /// <summary>
        /// Gets the distance, expressed in units of the stroke width, within the dash sequence
        /// where a new dash begins.
        /// </summary>
        float DashOffset { get; }

        /// <summary>
        /// Gets how a geometry's dashes are drawn.
        /// </summary>
        DashStyle DashStyle { get; }

        /// <summary>
        /// Gets the <see cref="CapStyle">cap</see> applied to the end of the stroke.
        /// </summary>
        CapStyle EndCap { get; }

        /// <summary>
        /// Gets the <see cref="LineJoin"/> applied where two consecutive line or curve segments
        /// meet.
        /// </summary>
        LineJoin LineJoin { get; }

        /// <summary>
        /// Gets the limit on the ratio of the miter length to half the stroke's thickness.
        /// </summary>
        float MiterLimit { get; }

        /// <summary>
        /// Gets the <see cref="CapStyle">cap</see> applied to the start of non-closed stroke.
        /// </summary>
        CapStyle StartCap { get; }
    }
}
