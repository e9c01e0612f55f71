/*
 * Thread-affinitized object that exposes a SnapManager.
 */
using PaintDotNet.Threading;

namespace PaintDotNet.Snap;

internal interface ISnapManagerHost
    : IThreadAffinitizedObject
{
    SnapManager SnapManager { get; }
}
