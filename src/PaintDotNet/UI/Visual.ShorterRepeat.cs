/*
 * Keeps a retained tree of drawable objects: each node holds a lazily created child list and a
 * parent pointer, and the insert, move and remove methods keep those two in step. Property changes
 * whose metadata carries invalidation flags flow into Invalidate, which calls the local hook,
 * tells every composition target registered on this node or any ancestor, raises VisualInvalidated
 * and notifies the direct parent. Rendering walks the tree depth-first from first child to last,
 * while hit testing walks the same children from last to first and maps the point into each
 * child's space. Parent changes reset the cached world clip and tell the targets of the old and
 * new ancestor chains that a subtree was disconnected or connected.
 */
using PaintDotNet.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.UI.Media;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Windows.Input;
using DirectWritePixelSnapping = PaintDotNet.Windows.DirectWrite.PixelSnapping;
using PaintDotNet.Direct2D;

#nullable enable

namespace PaintDotNet.UI
{
    /// <summary>
    /// Represents an object that can be rendered, and is retained 
    /// between render operations.
    /// </summary>
    internal abstract partial class Visual
        : HierarchicalObject
        , IRoutedEventSink
    {
        /// <summary>
        /// Created on the first attach and freed again when the last target detaches, so a visual
        /// with no targets holds no list.
        /// </summary>
        private PooledArrayList<CompositionTarget>? compositionTargets; // null == none

        protected Visual()
        {
        }

        #region Dependency property updating and invalidation

        /// <summary>
        /// Properties whose metadata carries invalidation flags get sub-property subscriptions, so
        /// a change inside a value such as a Geometry or Transform, not just a swap of the whole
        /// value, reaches OnSubPropertyChanged and invalidates this visual.
        /// </summary>
        protected override bool ShouldSubscribeToSubProperties(DependencyProperty property)
        {
            var metadata = TryGetPropertyMetadata<VisualPropertyMetadata>(property);
            if (metadata is not null && metadata.VisualInvalidationFlags != 0)
            {
                return true;
            }

            return base.ShouldSubscribeToSubProperties(property);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only properties registered with VisualPropertyMetadata carry invalidation flags;
            // other properties pass straight to the base handler.
            var metadata = TryGetPropertyMetadata<VisualPropertyMetadata>(e.Property);
            if (metadata is not null)
            {
                // Invalidation runs before the base handler, so the visual is already marked dirty
                // when the base class raises its own change notifications.
                if (metadata.VisualInvalidationFlags != VisualInvalidationFlags.None)
                {
                    Invalidate(metadata.VisualInvalidationFlags);
                }
            }

            base.OnPropertyChanged(e);
        }

        protected override void OnSubPropertyChanged(object source, DependencyProperty property)
        {
            // Same rule as OnPropertyChanged, but for a change inside a property's current value
            // rather than a replacement of it.
            var metadata = TryGetPropertyMetadata<VisualPropertyMetadata>(property);
            if (metadata is not null)
            {
                if (metadata.VisualInvalidationFlags != VisualInvalidationFlags.None)
                {
                    Invalidate(metadata.VisualInvalidationFlags);
                }
            }

            base.OnSubPropertyChanged(source, property);
        }
        #endregion

        #region Matrices

        /// <summary>
        /// Gets the matrix that maps from this visual's coordinate space to that of the given descendant.
        /// </summary>
        public Matrix3x2Double GetMatrixToDescendant(Visual descendant)
        {
            Validate.IsNotNull(descendant, nameof(descendant));

            // Inverting the descendant's matrix to this visual gives the opposite mapping; it
            // relies on that matrix being invertible.
            return descendant.GetMatrixToAncestor(this).Inverse;
        }

        /// <summary>
        /// Gets the matrix that maps from the parent's coordinate space to this visual's.
        /// </summary>
        public Matrix3x2Double MatrixFromParent => this.MatrixToParent.Inverse;
        #endregion

        #region Hit testing

        /// <summary>
        /// Performs a hit test at the given point, in client coordinates.
        /// </summary>
        /// <returns>The <see cref="Visual"/> instance that allows hi-test to go through,
        /// or null if there is nothing available.</returns>
        protected internal Visual? HitTestRecursive(Point2Double visualPt)
        {
            // A null result means the point lies outside this visual's own hit area, which also
            // excludes every child, since children are only tested once this visual is hit.
            VerifyAccess();

            if (!this.HitTestLocal(visualPt))
            {
                return null;
            }

            // Children are tested from last to first, the reverse of rendering order, so the child
            // drawn on top wins when several overlap.
            for (int i = this.VisualChildrenCount - 1; i >= 0; --i)
            {
                Visual child = GetVisualChild(i);
                Matrix3x2Double childTransform = child.VisualTransform.Value;

                // A child whose transform cannot be inverted has no way to map the point into its
                // space and is skipped, not treated as hit.
                if (childTransform.HasInverse)
                {
                    Vector2Double childOffset = child.VisualOffset;
                    // The point is moved into the child's space by first removing the child's
                    // offset and then applying the inverse of its transform; for example, with
                    // offset (10, 20) and a scale of 2, the point (30, 40) becomes (20, 20) and
                    // then (10, 10).
                    Point2Double childPt = new Point2Double(
                        visualPt.X - childOffset.X,
                        visualPt.Y - childOffset.Y);

                    Matrix3x2Double childTransformInverse = childTransform.Inverse;
                    Point2Double transformedChildPt = childTransformInverse.Transform(childPt);
                    
                    Visual? hitChild = child.HitTestRecursive(transformedChildPt);

                    if (hitChild is not null)
                    {
                        return hitChild;
                    }
                }
            }

            // No child claimed the point, so this visual itself is the hit.
            return this;
        }

        protected internal virtual bool HitTestLocal(Point2Double visualPt)
        {
            VerifyAccess();

            // A fully transparent visual is never hit, whatever its clip.
            if (VisualOpacity == 0.0)
            {
                return false;
            }
            else
            {
                Geometry geo = this.VisualClip;

                // An empty clip means nothing of the visual is visible, so nothing can be hit.
                if (geo.IsEmpty)
                {
                    return false;
                }
                else
                {
                    return geo.FillContains(visualPt);
                }
            }
        }
        #endregion Hit testing

        #region Visual tree rendering

        internal void RenderVisualTree(CompositionTarget target, IDrawingContext dc)
        {
            // The local transforms stay applied while this visual and its whole subtree draw, and
            // the scope undoes them when the block ends.
            using (ApplyLocalTransformsScope localTransformsScope = ApplyLocalTransforms(dc))
            {
                // This visual draws before its children, so children paint over their parent.
                Render(dc);
                target.NotifyVisualRendered(this);

                // The drawing state is saved only once, at the first child that is actually drawn,
                // so a visual with no visible children never saves state.
                IDrawingStateBlock? localStateBlock = null;

                for (int i = 0, visualChildrenCount = VisualChildrenCount; i < visualChildrenCount; ++i)
                {
                    Visual child = GetVisualChild(i);

                    // Children that are fully transparent or clipped to nothing are skipped
                    // entirely, with neither their subtree drawn nor the target told of them.
                    if (child.VisualOpacity > 0d && !child.VisualClip.IsEmpty)
                    {
                        localStateBlock ??= dc.SaveDrawingState();

                        child.RenderVisualTree(target, dc);
                        // Restoring after each child keeps the transforms and clips one child
                        // pushes from leaking into its later siblings.
                        dc.RestoreDrawingState(localStateBlock);
                    }
                }

                // The saved block is released whether or not it was ever created, since a null
                // block is left as it is by the free.
                DisposableUtil.Free(ref localStateBlock);
            }
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "RC")]
        internal virtual void Render(IDrawingContext dc)
        {
        }

        private static AntialiasMode ConvertBorderModeToAntialiasMode(VisualBorderMode effectiveBorderMode)
        {
            // Soft borders map to per-primitive antialiasing and hard borders to aliased drawing;
            // any other value throws, since there is no antialias mode for it.
            switch (effectiveBorderMode)
            {
                case VisualBorderMode.Soft:
                    return AntialiasMode.PerPrimitive;

                case VisualBorderMode.Hard:
                    return AntialiasMode.Aliased;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(effectiveBorderMode, nameof(effectiveBorderMode));
            }
        }
        #endregion

        #region Invalidation

        /// <summary>
        /// Invalidates placement for this visual.
        /// </summary>
        /// <remarks>
        /// Derived classes can call this to mark themselves
        /// as needing a new placement pass.
        /// </remarks>
        protected internal void InvalidatePlacement()
        {
            Invalidate(VisualInvalidationFlags.Placement);
        }

        /// <summary>
        /// Invalidates rendering for this visual and all visuals above it in the
        /// visual tree.
        /// </summary>
        protected internal void InvalidateRender()
        {
            Invalidate(VisualInvalidationFlags.Render);
        }

        /// <summary>
        /// Invalidates hit tests for this visual and all visuals above it in the
        /// visual tree.
        /// </summary>
        protected internal void InvalidateHitTest()
        {
            Invalidate(VisualInvalidationFlags.HitTest);
        }

        internal event VisualInvalidatedEventHandler? VisualInvalidated;

        /// <summary>
        /// Order of notification: the local hook, then every composition target on this visual and
        /// its ancestors, then VisualInvalidated subscribers, then the direct parent.
        /// </summary>
        private void Invalidate(VisualInvalidationFlags flags)
        {
            OnInvalidated(flags);
            NotifyCompositionTargetsOfInvalidation(this, flags);
            VisualInvalidated.Raise(this, this, flags);

            // Only the direct parent is told here; the notification goes further up only if an
            // override of OnChildVisualInvalidated passes it on.
            if (VisualParent is Visual visualParent)
            {
                visualParent.NotifyChildVisualInvalidated(this, flags);
            }
        }

        protected virtual void OnInvalidated(VisualInvalidationFlags flags)
        {
        }

        private static void NotifyCompositionTargetsOfInvalidation(Visual visual, VisualInvalidationFlags flags)
        {
            Validate.IsNotNull(visual, nameof(visual));

            // Targets are first gathered into a pooled list and then called, so the calls run over
            // a snapshot instead of the live per-visual lists.
            using (var compositionTargets = PooledArrayList<CompositionTarget>.Get())
            {
                GetCompositionTargets(visual, compositionTargets);

                foreach (var ct in compositionTargets)
                {
                    ct.NotifyVisualInvalidated(visual, flags);
                }
            }
        }

        /// <summary>
        /// Called after a child visual has been invalidated.
        /// </summary>
        protected internal virtual void OnChildVisualInvalidated(Visual childVisual, VisualInvalidationFlags flags)
        {
        }

        private void NotifyChildVisualInvalidated(Visual childVisual, VisualInvalidationFlags flags)
        {
            OnChildVisualInvalidated(childVisual, flags);
        }
        #endregion

        /// <summary>
        /// Enumerates through the hierarchy, starting at a given Visual and walking up until null.
        /// </summary>
        /// <param name="visual">The starting point in the hierarchy.</param>
        /// <returns>An enumeration of all composition targets registered along the way.</returns>
        private static IEnumerable<CompositionTarget> EnumerateCompositionTargets(Visual visual)
        {
            // Walks from the given visual up to the root, yielding each level's targets; a target
            // registered at more than one level is yielded once per level.
            Visual? cur = visual;

            while (cur is not null)
            {
                if (cur.compositionTargets is not null)
                {
                    foreach (CompositionTarget ct in cur.compositionTargets)
                    {
                        yield return ct;
                    }
                }

                cur = cur.VisualParent;
            }
        }

        /// <summary>
        /// Obtains all of the CompositionTarget's that are registered with the given visual
        /// and all of its ancestors.
        /// </summary>
        /// <param name="visual">The visual to inspect.</param>
        /// <param name="output">A collection to add all of the CompositionTargets to.</param>
        private static void GetCompositionTargets(Visual visual, ICollection<CompositionTarget> output)
        {
            // Same walk as EnumerateCompositionTargets but filling the caller's collection
            // eagerly; duplicates across levels are kept, so a target registered twice in the
            // chain is added twice.
            Visual? cur = visual;

            while (cur is not null)
            {
                if (cur.compositionTargets is not null)
                {
                    foreach (CompositionTarget ct in cur.compositionTargets)
                    {
                        output.Add(ct);
                    }
                }

                cur = cur.VisualParent;
            }
        }

        internal void NotifyAttachedToCompositionTarget(CompositionTarget compositionTarget)
        {
            VerifyAccess();

            // The list is created on first attach, and attaching the same target twice is reported
            // as an internal error instead of being ignored.
            compositionTargets ??= PooledArrayList<CompositionTarget>.Get();

            if (compositionTargets.Contains(compositionTarget))
            {
                throw new InternalErrorException("This Visual is already attached to the given CompositionTarget");
            }

            compositionTargets.Add(compositionTarget);
        }

        internal void NotifyDetachedFromCompositionTarget(CompositionTarget compositionTarget)
        {
            VerifyAccess();

            // Detaching a target that was never attached, including when the list does not exist
            // at all, is an error.
            if (compositionTargets is null || !compositionTargets.Contains(compositionTarget))
            {
                throw new InvalidOperationException("This Visual was never attached to the given CompositionTarget");
            }

            compositionTargets.Remove(compositionTarget);

            // Freeing the empty list returns the field to null, which is how the rest of the class
            // recognizes a visual with no targets.
            if (!compositionTargets.Any())
            {
                DisposableUtil.Free(ref this.compositionTargets);
            }
        }

        internal override HierarchicalObject? GetHierarchyParent()
        {
            return this.VisualParent;
        }

        internal override IEnumerator<HierarchicalObject> GetHierarchyChildrenEnumerator()
        {
            return GetVisualChildrenEnumerator();
        }

        /// <summary>
        /// Gets the parent Visual containing this visual, as returned by AddVisualChild.
        /// </summary>
        protected internal Visual? VisualParent
        {
            get
            {
                VerifyAccess();
                return visualParent;
            }

            private set
            {
                VerifyAccess();

                // Assigning the same parent again does nothing, so no change notifications fire.
                if (value != this.visualParent)
                {
                    // The render invalidation happens while the old parent is still set, so it
                    // travels up through the old parent and its composition targets before the
                    // link is cut.
                    if (value is null)
                    {
                        // we want to be garbage collected
                        // so re-render everything this visual renders so
                        // the old parent of this Visual releases all references to it
                        InvalidateRender();
                    }

                    Visual? oldParent = this.visualParent;
                    this.visualParent = value;
                    // The cached world clip is bound to the old parent's clip, so it must be
                    // dropped and rebuilt on the next request.
                    this.dynamicWorldVisualClip = null;
                    OnVisualParentChangedInternal(oldParent, this.visualParent);
                }
            }
        }

        internal event EventHandler? VisualParentChanged;

        private void OnVisualParentChangedInternal(Visual? oldParent, Visual? newParent)
        {
            // The hierarchy notification and the virtual hook both run before composition targets
            // hear of the change, and the public event is raised last.
            NotifyHierarchyParentChanged();

            OnVisualParentChanged(oldParent, newParent);

            // Targets found through the old parent's chain are told this subtree left their tree;
            // the old parent is passed explicitly because this visual's own parent already points
            // elsewhere.
            if (oldParent is not null)
            {
                using (var compositionTargets = PooledArrayList<CompositionTarget>.Get())
                {
                    GetCompositionTargets(oldParent, compositionTargets);

                    foreach (CompositionTarget ct in compositionTargets)
                    {
                        ct.NotifyVisualTreeDisconnected(this);
                    }
                }
            }

            // Targets on the new parent's chain are told this subtree joined; targets registered
            // on this visual itself are not included in either walk.
            if (newParent is not null)
            {
                using (var compositionTargets = PooledArrayList<CompositionTarget>.Get())
                {
                    GetCompositionTargets(newParent, compositionTargets);

                    foreach (CompositionTarget ct in compositionTargets)
                    {
                        ct.NotifyVisualTreeConnected(this);
                    }
                }
            }

            VisualParentChanged.Raise(this);
        }

        protected virtual void OnVisualParentChanged(Visual? oldParent, Visual? newParent)
        {
        }

        /// <summary>
        /// Gets the number of visual child elements within this element.
        /// </summary>
        protected internal int VisualChildrenCount
        {
            get
            {
                VerifyAccess();

                // A visual that never had children, or whose last child was removed, has no list
                // and reports zero.
                return this.visualChildren?.Count ?? 0;
            }
        }

        [MemberNotNull(nameof(visualChildren))]
        private void EnsureVisualChildrenCollectionCreated()
        {
            // Lazily allocated so leaf visuals carry no list; RemoveVisualChildAt frees it again
            // when it becomes empty.
            this.visualChildren ??= PooledArrayList<Visual>.Get();
        }

        /// <summary>
        /// Returns the visual children. This is a read-only enumeration.
        /// </summary>
        protected internal IEnumerator<Visual> GetVisualChildrenEnumerator()
        {
            VerifyAccess();

            if (this.visualChildren is null)
            {
                // A visual with no child list returns an empty enumerator instead of allocating
                // one.
                return default(EmptyEnumerator<Visual>);
            }
            else
            {
                return this.visualChildren.GetEnumerator();
            }
        }

        /// <summary>
        /// Returns a child at the specified index from a parent's child collection.
        /// </summary>
        protected internal Visual GetVisualChild(int index)
        {
            VerifyAccess();

            // Valid indices run from 0 to the child count minus one.
            Validate.IsClamped(index, 0, this.VisualChildrenCount - 1, nameof(index));

            return this.visualChildren![index];
        }

        /// <summary>
        /// Determines whether the specified visual element is a child of this visual element.
        /// </summary>
        protected internal bool ContainsVisualChild(Visual? childVisual)
        {
            if (childVisual is null)
            {
                return false;
            }
            else
            {
                // Membership is decided by the child's parent pointer, not by searching the list.
                return childVisual.VisualParent == this;
            }
        }

        /// <summary>
        /// Determines the index of a visual child relative to its parent.
        /// </summary>
        /// <param name="childVisual">The child visual.</param>
        /// <returns>Returns the index of the child or -1 if the provided Visual is not
        /// actually a Visual of this tree.</returns>
        protected internal int IndexOfVisualChild(Visual childVisual)
        {
            Validate.IsNotNull(childVisual, nameof(childVisual));

            VerifyAccess();

            // The parent pointer is checked first, so a visual that belongs elsewhere returns -1
            // without a scan.
            if (!ContainsVisualChild(childVisual))
            {
                return -1;
            }

            int count = visualChildren!.Count;

            for (int i = 0; i < count; ++i)
            {
                if (GetVisualChild(i) == childVisual)
                {
                    return i;
                }
            }

            // Reaching here means the child names this visual as parent but is missing from its
            // list, which breaks the rule that the two always agree.
            throw new InternalErrorException();
        }

        protected internal void AddVisualChild(Visual childVisual)
        {
            // Inserting at the current count appends, so the new child draws last and is
            // hit-tested first.
            InsertVisualChild(this.VisualChildrenCount, childVisual);
        }

        protected internal void InsertVisualChild(int index, Visual childVisual)
        {
            Validate.IsNotNull(childVisual, nameof(childVisual));

            VerifyAccess();
            
            // Unlike GetVisualChild, the index may equal the count, which means append.
            Validate.IsClamped(index, 0, this.VisualChildrenCount, nameof(index));

            // A visual can have only one parent, so it must be removed from its old parent before
            // being added here.
            if (childVisual.VisualParent is not null)
            {
                throw new InvalidOperationException("childVisual already has a VisualParent");
            }

            EnsureVisualChildrenCollectionCreated();
            
            // The child goes into the list before its parent pointer is set, so when the parent
            // setter notifies composition targets the child is already reachable through this
            // visual's children.
            this.visualChildren.Insert(index, childVisual);
            
            childVisual.VisualParent = this;
            OnVisualChildrenChanged(childVisual, null);
            // Adding a child changes what this visual draws, so rendering is invalidated after the
            // hook has run.
            InvalidateRender();
        }

        protected internal void MoveVisualChild(int srcIndex, int dstIndex)
        {
            VerifyAccess();

            // With no child list there is no valid index, so any source index is reported as out
            // of range.
            if (this.visualChildren is null)
            {
                throw new ArgumentOutOfRangeException(nameof(srcIndex));
            }

            Validate.Begin()
                .IsIndexInBounds(this.visualChildren, srcIndex, nameof(this.visualChildren))
                .IsIndexInBounds(this.visualChildren, dstIndex, nameof(this.visualChildren))
                .Check();
            
            if (srcIndex != dstIndex)
            {
                int realSrcIndex = srcIndex;
                int realDstIndex = dstIndex;

                if (srcIndex > realSrcIndex)
                {
                    --realDstIndex;
                }

                // The move is a remove followed by an insert at the destination; the moved child's
                // placement is invalidated and this visual re-renders because drawing order
                // changed.
                Visual v = this.visualChildren[realSrcIndex];
                this.visualChildren.RemoveAt(realSrcIndex);
                this.visualChildren.Insert(realDstIndex, v);
                v.InvalidatePlacement();
                InvalidateRender();
            }
        }

        protected internal void RemoveVisualChild(Visual childVisual)
        {
            Validate.IsNotNull(childVisual, nameof(childVisual));

            VerifyAccess();
            
            if (!ContainsVisualChild(childVisual))
            {
                throw new InvalidOperationException("childVisual is not our child");
            }

            // IndexOfVisualChild cannot return -1 here, since membership was just checked.
            int index = IndexOfVisualChild(childVisual);
            RemoveVisualChildAt(index);
        }

        protected internal void RemoveVisualChildAt(int index)
        {
            VerifyAccess();

            // Valid indices run from 0 to the child count minus one.
            Validate.IsClamped(index, 0, this.visualChildren!.Count - 1, nameof(index));

            Visual child = this.visualChildren![index];
            this.visualChildren.RemoveAt(index);

            // Freeing the emptied list returns the visual to the no-children state, where
            // VisualChildrenCount reports zero.
            if (!this.visualChildren.Any())
            {
                DisposableUtil.Free(ref this.visualChildren);
            }

            // The child leaves the list before its parent is cleared; clearing the parent makes
            // the child invalidate its rendering while it still points at this visual.
            child.VisualParent = null;

            OnVisualChildrenChanged(null, child);

            InvalidateRender();
        }

        protected virtual void OnVisualChildrenChanged(Visual? visualAdded, Visual? visualRemoved)
        {
        }

        /// <summary>
        /// The walk starts at the parent, so a visual is never its own descendant; it returns false
        /// once the root is passed.
        /// </summary>
        public bool IsDescendantOf(Visual ancestor)
        {
            Validate.IsNotNull(ancestor, nameof(ancestor));

            Visual? parent = VisualParent;

            while (parent is not null)
            {
                if (parent == ancestor)
                {
                    return true;
                }
                else
                {
                    parent = parent.VisualParent;
                }
            }

            return false;
        }

        public bool IsAncestorOf(Visual descendant)
        {
            Validate.IsNotNull(descendant, nameof(descendant));

            // Mirrors IsDescendantOf from the other end: the walk starts at the descendant's
            // parent, so a visual is never its own ancestor.
            Visual? parent = descendant.VisualParent;

            while (parent is not null)
            {
                if (parent == this)
                {
                    return true;
                }
                else
                {
                    parent = parent.VisualParent;
                }
            }

            return false;
        }

        #region Rendering
        /// <summary>
        /// Inherits down the tree and affects rendering; it defaults to Unspecified.
        /// </summary>
        protected internal static readonly DependencyProperty VisualEdgeModeProperty =
            VisualProperty.Register(
                nameof(VisualEdgeMode),
                typeof(EdgeMode),
                typeof(Visual),
                new VisualPropertyMetadata(
                    EdgeMode.Unspecified,
                    VisualPropertyMetadataOptions.Inherits | VisualPropertyMetadataOptions.AffectsRender));

        protected internal EdgeMode VisualEdgeMode
        {
            get => (EdgeMode)this.GetValue(VisualEdgeModeProperty).NotNull();
            set => SetValue(VisualEdgeModeProperty, value.GetBoxed());
        }

        /// <summary>
        /// Inherits down the tree and affects rendering; it defaults to Soft, which
        /// ConvertBorderModeToAntialiasMode maps to per-primitive antialiasing.
        /// </summary>
        protected internal static readonly DependencyProperty VisualBorderModeProperty =
            VisualProperty.Register(
                nameof(VisualBorderMode),
                typeof(VisualBorderMode),
                typeof(Visual),
                new VisualPropertyMetadata(
                    VisualBorderMode.Soft,
                    VisualPropertyMetadataOptions.Inherits | VisualPropertyMetadataOptions.AffectsRender));

        protected internal VisualBorderMode VisualBorderMode
        {
            get => (VisualBorderMode)this.GetValue(VisualBorderModeProperty).NotNull();
            protected set => SetValue(VisualBorderModeProperty, value.GetBoxed());
        }

        #region VisualOffset

        /// <summary>
        /// Defaults to zero, affects placement, and rejects non-finite vectors; hit testing
        /// subtracts this offset before applying the inverse transform.
        /// </summary>
        protected internal static readonly DependencyProperty VisualOffsetProperty =
            VisualProperty.Register(
                nameof(VisualOffset),
                typeof(Vector2Double),
                typeof(Visual),
                new VisualPropertyMetadata(
                    Vector2Double.BoxedZero,
                    VisualPropertyMetadataOptions.AffectsPlacement),
                ValidateValueCallbacks.Vector2DoubleIsFinite);

        protected internal Vector2Double VisualOffset
        {
            get => (Vector2Double)this.GetValue(VisualOffsetProperty).NotNull();
            protected set => SetValue(VisualOffsetProperty, value);
        }
        #endregion

        #region VisualClip

        /// <summary>
        /// Defaults to the infinite geometry, so an unclipped visual can be drawn and hit anywhere;
        /// an empty clip instead makes both rendering and hit testing skip the visual.
        /// </summary>
        protected internal static readonly DependencyProperty VisualClipProperty =
            VisualProperty.Register(
                nameof(VisualClip),
                typeof(Geometry),
                typeof(Visual),
                new VisualPropertyMetadata(
                    Geometry.Infinite,
                    VisualPropertyMetadataOptions.AffectsPlacement,
                    coerceValueCallback: Geometry.CoerceGeometryPropertyInfiniteCallback));

        /// <summary>
        /// Shared path used by the bindings in CreateDynamicWorldVisualClip to follow a visual's
        /// VisualClip property.
        /// </summary>
        private static readonly PropertyPath visualClipPropertyPath = new PropertyPath(VisualClipProperty);

        protected internal Geometry VisualClip
        {
            get => (Geometry)this.GetValue(VisualClipProperty).NotNull();
            protected set => SetValue(VisualClipProperty, value.NotNull());
        }

        internal Geometry GetDynamicWorldVisualClip()
        {
            VerifyAccess();
            
            // Built on first request and kept until the parent changes, which clears the cache.
            this.dynamicWorldVisualClip ??= CreateDynamicWorldVisualClip();
            return this.dynamicWorldVisualClip;
        }

        private Geometry CreateDynamicWorldVisualClip()
        {
            Visual? visualParent = VisualParent;

            // A root visual has no parent clip, so its world clip is a TransformedGeometry bound
            // one-way to its own clip.
            if (visualParent == null)
            {
                var twg = new TransformedGeometry();
                twg.SetBinding(
                    TransformedGeometry.GeometryProperty,
                    this,
                    visualClipPropertyPath,
                    BindingMode.OneWay);
                return twg;
            }
            else
            {
                // A child's world clip takes the parent's VisualClip as Geometry1 and this
                // visual's VisualClip as Geometry2, both bound one-way so later clip changes flow
                // through without rebuilding.
                var vcg = new VisualClippingGeometry();

                vcg.SetBinding(
                    VisualClippingGeometry.Geometry1Property,
                    visualParent,
                    visualClipPropertyPath,
                    BindingMode.OneWay);

                vcg.SetBinding(
                    VisualClippingGeometry.Geometry2Property,
                    this,
                    visualClipPropertyPath,
                    BindingMode.OneWay);

                return vcg;
            }
        }
        #endregion

        #region VisualOpacity

        /// <summary>
        /// Defaults to 1, affects rendering, rejects values that are null, not doubles or not
        /// finite, and coerces accepted values through the granularity and clamp below.
        /// </summary>
        protected internal static readonly DependencyProperty VisualOpacityProperty =
            VisualProperty.Register(
                nameof(VisualOpacity),
                typeof(double),
                typeof(Visual),
                new VisualPropertyMetadata(
                    DoubleUtil.GetBoxed(1.0),
                    VisualPropertyMetadataOptions.AffectsRender,
                    coerceValueCallback: (dO, bV) => ((Visual)dO).CoerceVisualOpacityProperty(bV)),
                ValidateVisualOpacityValue);

        private object CoerceVisualOpacityProperty(object baseValue)
        {
            double granularity = this.VisualOpacityGranularity;
            double visualOpacityRaw = (double)baseValue;
            double visualOpacity;

            // A NaN granularity, the default, turns rounding off.
            if (double.IsNaN(granularity))
            {
                visualOpacity = visualOpacityRaw;
            }
            else
            {
                // Opacity is snapped to the nearest multiple of one over the granularity, with
                // halves rounded away from zero; with granularity 255 a raw 0.5 gives 127.5, which
                // becomes 128, so the result is 128/255, about 0.502.
                visualOpacity = Math.Round(visualOpacityRaw * granularity, MidpointRounding.AwayFromZero) / granularity;
            }

            // The clamp runs after rounding, so out-of-range input such as 1.3 ends up as exactly
            // 1 and -0.2 as 0.
            return Math.Clamp(visualOpacity, 0, 1);
        }

        private static bool ValidateVisualOpacityValue(object? value)
        {
            // NaN and infinities are rejected here, before coercion, so the rounding above always
            // gets a finite base value.
            return value is not null &&
                value is double valueD &&
                double.IsFinite(valueD);
        }

        protected internal double VisualOpacity
        {
            get => (double)this.GetValue(VisualOpacityProperty).NotNull();
            protected set => SetValue(VisualOpacityProperty, value.GetBoxed());
        }

        /// <summary>
        /// Defaults to NaN, meaning no snapping of opacity; it has no invalidation flags of its own
        /// and acts only through opacity coercion.
        /// </summary>
        protected internal static readonly DependencyProperty VisualOpacityGranularityProperty =
            VisualProperty.Register(
                nameof(VisualOpacityGranularity),
                typeof(double),
                typeof(Visual),
                new VisualPropertyMetadata(
                    DoubleUtil.GetBoxed(double.NaN),
                    propertyChangedCallback: (s, e) => ((Visual)s).VisualOpacityGranularityPropertyChanged(e)));

        private void VisualOpacityGranularityPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Re-coercing makes the stored opacity follow the new granularity right away, without
            // a new opacity being set.
            CoerceValue(VisualOpacityProperty);
        }

        protected internal double VisualOpacityGranularity
        {
            get => (double)this.GetValue(VisualOpacityGranularityProperty).NotNull();
            set => SetValue(VisualOpacityGranularityProperty, value.GetBoxed());
        }
        #endregion

        #region VisualTransform
        /// <summary>
        /// Defaults to the identity transform and affects placement; hit testing skips a child
        /// whose transform has no inverse.
        /// </summary>
        protected internal static readonly DependencyProperty VisualTransformProperty =
            VisualProperty.Register(
                nameof(VisualTransform),
                typeof(Transform),
                typeof(Visual),
                new VisualPropertyMetadata(
                    Transform.Identity,
                    VisualPropertyMetadataOptions.AffectsPlacement,
                    coerceValueCallback: Transform.CoerceTransformPropertyCallback));

        protected internal Transform VisualTransform
        {
            get => (Transform)this.GetValue(VisualTransformProperty).NotNull();
            protected set => SetValue(VisualTransformProperty, value.NotNull());
        }

        #endregion
        #endregion

        private Visual? visualParent; // null == no parent, i.e. we are the root of the visual tree

        /// <summary>
        /// visualChildren is only created when a Visual is added as a child.
        /// </summary>
        private PooledArrayList<Visual>? visualChildren; // null == no children

        /// <summary>
        /// Cached world clip built by CreateDynamicWorldVisualClip; null until first requested and
        /// reset whenever the parent changes.
        /// </summary>
        private Geometry? dynamicWorldVisualClip;

        internal override IRoutedEventSink? GetEventParent()
        {
            // Our event parent is either our parent visual, or if we are the
            // root visual, then our presentation source
            IRoutedEventSink? result = this.VisualParent;
            // Only the root visual falls back to the presentation source, so routed events climb
            // the visual tree before leaving it.
            result ??= PresentationSource.FromVisual(this);
            return result;
        }

        /// <summary>
        /// Holds the four scopes pushed for a visual's local rendering state so one using block in
        /// RenderVisualTree can undo them together.
        /// </summary>
        private struct ApplyLocalTransformsScope
            : IDisposable
        {
            public PushAntialiasModeScope AntialiasModeScope;
            public PushTransformScope TransformScope;
            public PushAxisAlignedClipScope AxisAlignedClipScope;
            public PushLayerScope LayerClipScope;

            /// <summary>
            /// The scopes are undone from the layer back to the antialias mode, the reverse of
            /// their declared order, since drawing-context pushes of this kind are popped last-in
            /// first-out.
            /// </summary>
            public void Dispose()
            {
                this.LayerClipScope.Dispose();
                this.AxisAlignedClipScope.Dispose();
                this.TransformScope.Dispose();
                this.AntialiasModeScope.Dispose();
            }
        }
    }
}
