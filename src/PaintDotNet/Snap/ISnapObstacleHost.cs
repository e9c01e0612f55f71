/*
 * Thread-affinitized object that exposes its SnapObstacle.
 */
using PaintDotNet.Threading;

namespace PaintDotNet.Snap;

internal interface ISnapObstacleHost
    : IThreadAffinitizedObject
{
    SnapObstacle SnapObstacle { get; }
}
