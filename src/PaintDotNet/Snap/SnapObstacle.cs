using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;

namespace PaintDotNet.Snap;

/// <summary>
/// A named rectangle that windows snap to, or that snaps to others: snapping happens along the
/// inside of its bounds (Interior) or along its outside (Exterior), once an edge comes within
/// SnapProximity; snapped windows keep SnapDistance from the edge.
/// </summary>
internal class SnapObstacle
    : ThreadAffinitizedObjectBase
{
    public const int DefaultSnapProximity = 15;
    public const int DefaultSnapDistance = 3;

    private readonly string name;
    private RectInt32 bounds;
    private readonly SnapRegion snapRegion;
    private readonly bool stickyEdges;
    private readonly int snapProximity;
    private int snapDistance;
    private readonly ISnapObstaclePersist persistenceHandler;

    public SnapObstacle(
        string name,
        RectInt32 bounds,
        SnapRegion snapRegion,
        bool stickyEdges,
        ISnapObstaclePersist persistenceHandler)
        : this(name, bounds, snapRegion, stickyEdges, DefaultSnapProximity, DefaultSnapDistance, persistenceHandler)
    {
    }

    public SnapObstacle(
        string name,
        RectInt32 bounds,
        SnapRegion snapRegion,
        bool stickyEdges,
        int snapProximity,
        int snapDistance,
        ISnapObstaclePersist persistenceHandler)
    {
        this.name = name;
        this.bounds = bounds;
        this.snapRegion = snapRegion;
        this.stickyEdges = stickyEdges;
        this.snapProximity = snapProximity;
        this.snapDistance = snapDistance;
        this.persistenceHandler = persistenceHandler;
    }

    public string Name => this.name;

    public SnapRegion SnapRegion => this.snapRegion;

    /// <summary>
    /// Sticky edges keep a window snapped to this obstacle when the obstacle moves.
    /// </summary>
    public bool StickyEdges => this.stickyEdges;

    public int SnapProximity => this.snapProximity;

    public ISnapObstaclePersist PersistenceHandler => this.persistenceHandler;

    public int SnapDistance
    {
        get => this.snapDistance;

        protected set
        {
            VerifyAccess();
            this.snapDistance = value;
        }
    }

    public RectInt32 Bounds
    {
        get => this.bounds;

        protected set
        {
            VerifyAccess();

            if (this.bounds != value)
            {
                RectInt32 oldBounds = this.bounds;
                this.bounds = value;
                OnBoundsChanged(oldBounds);
            }
        }
    }

    public event EventHandler<EventArgs<RectInt32>>? BoundsChanged;
    protected virtual void OnBoundsChanged(RectInt32 oldBounds)
    {
        BoundsChanged?.Invoke(this, new EventArgs<RectInt32>(oldBounds));
    }

    /// <summary>
    /// Asks the owner of the obstacle to move it; true when the request was handled. The bounds
    /// change only through the owner, which then sets Bounds.
    /// </summary>
    public bool RequestBoundsChange(RectInt32 newBounds)
    {
        VerifyAccess();
        bool handled = false;
        OnBoundsChangeRequested(newBounds, ref handled);
        return handled;
    }

    protected virtual void OnBoundsChangeRequested(RectInt32 newBounds, ref bool handled)
    {
    }
}
