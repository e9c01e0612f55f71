using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Snap;

/// <summary>
/// Keeps the snap obstacles of one window set and moves a proposed rectangle onto the edges of
/// the obstacles it comes near.
/// </summary>
internal sealed class SnapManager
    : ThreadAffinitizedObjectBase
{
    private readonly List<SnapObstacle> obstacles = new();

    public SnapManager()
    {
    }

    public IReadOnlyList<SnapObstacle> SnapObstacles => this.obstacles;

    public void AddSnapObstacle(ISnapObstacleHost host)
    {
        VerifyAccess();
        SnapObstacle obstacle = host.SnapObstacle;

        if (!this.obstacles.Contains(obstacle))
        {
            this.obstacles.Add(obstacle);
        }
    }

    public void RemoveSnapObstacle(ISnapObstacleHost host)
    {
        VerifyAccess();
        this.obstacles.Remove(host.SnapObstacle);
    }

    public SnapObstacle? FindObstacle(string name)
    {
        VerifyAccess();

        foreach (SnapObstacle obstacle in this.obstacles)
        {
            if (string.Equals(obstacle.Name, name, StringComparison.InvariantCultureIgnoreCase))
            {
                return obstacle;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the bounds the obstacle should take instead of proposedBounds: each edge that comes
    /// within an other obstacle's SnapProximity of one of that obstacle's edges is moved to lie
    /// SnapDistance from it, inside the other obstacle for Interior ones, outside for Exterior ones.
    /// </summary>
    public RectInt32 AdjustObstacleDestination(SnapObstacle movingObstacle, RectInt32 proposedBounds)
    {
        VerifyAccess();

        int x = proposedBounds.X;
        int y = proposedBounds.Y;
        int width = proposedBounds.Width;
        int height = proposedBounds.Height;
        bool snappedX = false;
        bool snappedY = false;

        foreach (SnapObstacle obstacle in this.obstacles)
        {
            if (ReferenceEquals(obstacle, movingObstacle))
            {
                continue;
            }

            RectInt32 ob = obstacle.Bounds;
            int proximity = obstacle.SnapProximity;
            int distance = obstacle.SnapDistance;
            bool exterior = obstacle.SnapRegion == SnapRegion.Exterior;

            // Horizontal edges only snap while the rectangles overlap vertically, and the other way round.
            bool overlapsVertically = y < ob.Bottom + proximity && y + height > ob.Top - proximity;
            bool overlapsHorizontally = x < ob.Right + proximity && x + width > ob.Left - proximity;

            if (!snappedX && overlapsVertically)
            {
                int leftTarget = exterior ? ob.Right + distance : ob.Left + distance;
                int rightTarget = exterior ? ob.Left - distance : ob.Right - distance;

                if (Math.Abs(x - leftTarget) <= proximity)
                {
                    x = leftTarget;
                    snappedX = true;
                }
                else if (Math.Abs(x + width - rightTarget) <= proximity)
                {
                    x = rightTarget - width;
                    snappedX = true;
                }
            }

            if (!snappedY && overlapsHorizontally)
            {
                int topTarget = exterior ? ob.Bottom + distance : ob.Top + distance;
                int bottomTarget = exterior ? ob.Top - distance : ob.Bottom - distance;

                if (Math.Abs(y - topTarget) <= proximity)
                {
                    y = topTarget;
                    snappedY = true;
                }
                else if (Math.Abs(y + height - bottomTarget) <= proximity)
                {
                    y = bottomTarget - height;
                    snappedY = true;
                }
            }
        }

        return new RectInt32(x, y, width, height);
    }
}
