/*
 * A snap obstacle that lets outside code intercept requests to change its bounds through an event.
 * It also makes Bounds and SnapDistance settable from outside. Both constructors pass straight
 * through to the base, one with explicit proximity and distance values and one without.
 */
using PaintDotNet.Rendering;
using System.ComponentModel;

namespace PaintDotNet.Snap;

internal sealed class SnapObstacleController
    : SnapObstacle
{
    public SnapObstacleController(
        string name,
        RectInt32 bounds,
        SnapRegion snapRegion,
        bool stickyEdges,
        ISnapObstaclePersist persistenceHandler)
        : base(name, bounds, snapRegion, stickyEdges, persistenceHandler)
    {
    }

    public SnapObstacleController(
        string name,
        RectInt32 bounds,
        SnapRegion snapRegion,
        bool stickyEdges,
        int snapProximity,
        int snapDistance,
        ISnapObstaclePersist persistenceHandler)
        : base(name, bounds, snapRegion, stickyEdges, snapProximity, snapDistance, persistenceHandler)
    {
    }

    /// <summary>
    /// Handlers receive the incoming handled flag and may set Handled to mark the request as dealt
    /// with.
    /// </summary>
    public event HandledEventHandler<RectInt32>? BoundsChangeRequested;

    protected override void OnBoundsChangeRequested(
        RectInt32 newBounds,
        ref bool handled)
    {
        // Access is checked before any handler runs.
        VerifyAccess();

        if (BoundsChangeRequested is not null)
        {
            HandledEventArgs<RectInt32> args = new(handled, newBounds);
            BoundsChangeRequested(this, args);
            // The handlers' decision is copied back so the base call and the caller see it.
            handled = args.Handled;
        }

        // The base runs after the handlers even when they marked the request handled.
        base.OnBoundsChangeRequested(newBounds, ref handled);
    }

    /// <summary>
    /// Hides the base property only to expose a setter; both accessors forward to the base.
    /// </summary>
    public new RectInt32 Bounds
    {
        get
        {
            return base.Bounds;
        }

        set
        {
            base.Bounds = value;
        }
    }

    public new int SnapDistance
    {
        get { return base.SnapDistance; }
        set { base.SnapDistance = value; }
    }
}
