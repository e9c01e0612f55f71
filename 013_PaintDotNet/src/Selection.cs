using System;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The selection of a workspace: a committed geometry, a continuation being drawn (combined with
/// it by a SelectionCombineMode when committed), and an interim transform applied on top of both
/// until it is committed. The clipping mask (the geometry with the transform applied) is cached
/// until the next change. Changes made inside UseChangeScope raise one Changed event at its end.
/// </summary>
internal sealed class Selection
{
    private GeometryList baseGeometry = GeometryList.Empty;
    private GeometryList continuation = GeometryList.Empty;
    private SelectionCombineMode continuationCombineMode = SelectionCombineMode.Replace;
    private Matrix3x2Double interimTransform = Matrix3x2Double.Identity;
    private GeometryList? cachedClippingMask;
    private int changeScopeDepth;
    private bool changedInScope;

    public event EventHandler? Changing;

    public event EventHandler? Changed;

    public bool IsEmpty => this.baseGeometry.IsEmpty && this.continuation.IsEmpty;

    public SelectionCombineMode ContinuationCombineMode => this.continuationCombineMode;

    public IDisposable UseChangeScope()
    {
        if (this.changeScopeDepth++ == 0)
        {
            this.changedInScope = false;
            this.Changing?.Invoke(this, EventArgs.Empty);
        }

        return new ChangeScope(this);
    }

    private sealed class ChangeScope(Selection owner) : IDisposable
    {
        private Selection? owner = owner;

        public void Dispose()
        {
            Selection? selection = this.owner;
            this.owner = null;

            if (selection is not null && --selection.changeScopeDepth == 0 && selection.changedInScope)
            {
                selection.Changed?.Invoke(selection, EventArgs.Empty);
            }
        }
    }

    private void OnChanged()
    {
        this.cachedClippingMask = null;

        if (this.changeScopeDepth > 0)
        {
            this.changedInScope = true;
        }
        else
        {
            this.Changing?.Invoke(this, EventArgs.Empty);
            this.Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public SelectionData Save()
    {
        return new SelectionData(this.baseGeometry, this.continuation, this.continuationCombineMode, this.interimTransform);
    }

    public void Restore(SelectionData data)
    {
        this.baseGeometry = data.BaseGeometry;
        this.continuation = data.Continuation;
        this.continuationCombineMode = data.ContinuationCombineMode;
        this.interimTransform = data.InterimTransform;
        OnChanged();
    }

    /// <summary>
    /// Selects nothing, with no transform.
    /// </summary>
    public void Reset()
    {
        this.baseGeometry = GeometryList.Empty;
        this.continuation = GeometryList.Empty;
        this.continuationCombineMode = SelectionCombineMode.Replace;
        this.interimTransform = Matrix3x2Double.Identity;
        OnChanged();
    }

    public void SetContinuation(GeometryList geometry, SelectionCombineMode combineMode)
    {
        this.continuation = geometry;
        this.continuationCombineMode = combineMode;
        OnChanged();
    }

    public void SetContinuation(RectInt32 rect, SelectionCombineMode combineMode)
    {
        SetContinuation(new GeometryList(rect), combineMode);
    }

    /// <summary>
    /// Combines the continuation into the committed geometry.
    /// </summary>
    public void CommitContinuation()
    {
        this.baseGeometry = this.continuationCombineMode == SelectionCombineMode.Replace
            ? this.continuation
            : GeometryList.Combine(this.baseGeometry, this.continuationCombineMode, this.continuation);
        this.continuation = GeometryList.Empty;
        this.continuationCombineMode = SelectionCombineMode.Replace;
        OnChanged();
    }

    public Matrix3x2Double GetInterimTransform() => this.interimTransform;

    public void SetInterimTransform(Matrix3x2Double transform)
    {
        this.interimTransform = transform;
        OnChanged();
    }

    /// <summary>
    /// Applies the interim transform to the geometry and resets it to the identity.
    /// </summary>
    public void CommitInterimTransform()
    {
        if (!this.interimTransform.IsIdentity)
        {
            this.baseGeometry = GeometryList.Transform(this.baseGeometry, this.interimTransform);
            this.continuation = GeometryList.Transform(this.continuation, this.interimTransform);
        }

        this.interimTransform = Matrix3x2Double.Identity;
        OnChanged();
    }

    /// <summary>
    /// The selected area, with the continuation combined in and the interim transform applied;
    /// kept until the selection changes.
    /// </summary>
    public GeometryList GetCachedClippingMask()
    {
        if (this.cachedClippingMask is null)
        {
            GeometryList combined = this.continuation.IsEmpty
                ? this.baseGeometry
                : this.continuationCombineMode == SelectionCombineMode.Replace
                    ? this.continuation
                    : GeometryList.Combine(this.baseGeometry, this.continuationCombineMode, this.continuation);

            this.cachedClippingMask = this.interimTransform.IsIdentity
                ? combined
                : GeometryList.Transform(combined, this.interimTransform);
        }

        return this.cachedClippingMask;
    }

    public RectDouble GetBoundsF() => GetCachedClippingMask().Bounds;

    /// <summary>
    /// The pixels the selection touches, rounded out to whole pixels.
    /// </summary>
    public RectInt32 GetBounds() => GetBoundsF().Int32Bound;
}
