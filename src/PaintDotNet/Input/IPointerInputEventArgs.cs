/*
 * Pointer point arguments that also return a read-only history list of points for this event.
 */
using System.Collections.Generic;

namespace PaintDotNet.Input
{
    internal interface IPointerInputEventArgs
        : IPointerPointEventArgs
    {
        IReadOnlyList<PointerPoint> GetPointsHistory();
    }
}
