/*
 * Declares a path geometry that is written once through the sink returned by Open. Stream replays
 * it into another sink, and the geometry reports its figure and segment counts.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a5-12e2-11dc-9fed-001143a055f9")]
    [PreferDerivedInterface(typeof(IPathGeometry1))]
    public interface IPathGeometry
        : IGeometry
    {
        IGeometrySink Open();

        void Stream(IGeometrySink geometrySink);

        int SegmentCount { get; }

        int FigureCount { get; }
    }
}
