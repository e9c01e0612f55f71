/*
 * Base node of a retained visual tree. Each visual holds its parent, an ordered child list, the
 * composition targets attached to it, and dependency properties for offset, transform, clip,
 * opacity, edge mode and border mode. Property changes whose metadata carries invalidation flags
 * go through Invalidate, which notifies the visual itself, every composition target on it or on
 * any ancestor, VisualInvalidated subscribers, and the direct parent. Inserting or removing a
 * child sets that child's parent, which clears its cached world clip and reports the disconnect or
 * connect to the composition targets of the old and new parents. Rendering and hit testing both
 * recurse through the children, mapping each child through its transform and offset. Rendering
 * walks children in index order, while hit testing walks them in reverse so that later children
 * win.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D;
using IDrawingContext = PaintDotNet.Direct2D1.IDrawingContext;
using IDrawingStateBlock1 = PaintDotNet.Direct2D1.IDrawingStateBlock;
using LayerOptions = PaintDotNet.Direct2D1.LayerOptions;
using PropertyPath = PaintDotNet.ObjectModel.PropertyPath;
using Transform = PaintDotNet.UI.Media.Transform;

namespace PaintDotNet.UI
{
    internal abstract class Visual
        : HierarchicalObject,
        IRoutedEventSink
    {
        /// <summary>
        /// Composition targets attached directly to this visual. The list stays null until the
        /// first attach and goes back to null when the last target detaches, so
        /// EnumerateCompositionTargets skips most visuals without touching a list.
        /// </summary>
        private List<CompositionTarget>? compositionTargets = null;
        private Visual? visualParent = null;
        /// <summary>
        /// Ordered children, where index 0 is drawn first and hit-tested last. The field is null
        /// whenever there are no children, and VisualChildrenCount and the enumerator treat null as
        /// empty.
        /// </summary>
        private List<Visual>? visualChildren = null;
        /// <summary>
        /// Lazily built clip geometry that is bound to the VisualClip of this visual and of its
        /// parent. It is cleared when the parent changes so that it gets rebuilt against the new
        /// parent.
        /// </summary>
        private Geometry? dynamicWorldVisualClip = null;

        protected Visual()
        {
        }

        /// <summary>
        /// Subscribing to sub-property changes for properties whose metadata has invalidation flags
        /// lets changes inside a property's value object reach OnSubPropertyChanged and invalidate
        /// this visual.
        /// </summary>
        protected override bool ShouldSubscribeToSubProperties(DependencyProperty property)
        {
            var metadata = this.TryGetPropertyMetadata<VisualPropertyMetadata>(property);
            if (metadata is not null && metadata.VisualInvalidationFlags != 0)
            {
                return true;
            }

            return base.ShouldSubscribeToSubProperties(property);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var property = e.Property;
            // Metadata may be absent or of another type. Only VisualPropertyMetadata with non-zero
            // flags triggers invalidation, and that invalidation runs before the base class
            // handles the change.
            var metadata = this.TryGetPropertyMetadata<VisualPropertyMetadata>(property);

            if (metadata is not null && metadata.VisualInvalidationFlags != 0)
            {
                this.Invalidate(metadata.VisualInvalidationFlags);
            }

            base.OnPropertyChanged(e);
        }

        protected override void OnSubPropertyChanged(object source, DependencyProperty property)
        {
            // Same rule as OnPropertyChanged, applied when something inside the property's current
            // value changes rather than the value being replaced.
            var metadata = this.TryGetPropertyMetadata<VisualPropertyMetadata>(property);

            if (metadata is not null && metadata.VisualInvalidationFlags != 0)
            {
                this.Invalidate(metadata.VisualInvalidationFlags);
            }

            base.OnSubPropertyChanged(source, property);
        }

        public Matrix3x2Double GetMatrixToDescendant(
            Visual descendant)
        {
            Validate.IsNotNull(descendant);

            // Computed as the inverse of the descendant-to-this matrix, so it throws the same
            // ArgumentException as GetMatrixToAncestor when descendant is not below this visual.
            return descendant.GetMatrixToAncestor(this).Inverse;
        }

        public Matrix3x2Double GetMatrixToAncestor(
            Visual ancestor)
        {
            Validate.IsNotNull(ancestor);

            // Multiplies this visual's MatrixToParent by the MatrixToParent of each visual up to
            // and including ancestor, child first. With the direct parent as ancestor, the loop
            // runs once and the result is this.MatrixToParent * parent.MatrixToParent.
            Visual? pChild = this;
            Visual? pParent = this.VisualParent;
            Matrix3x2Double outMatrix = pChild.MatrixToParent;

            do
            {
                if (pParent is null)
                {
                    // The walk reached the root without meeting ancestor, so ancestor is not above
                    // this visual. Passing this visual itself also ends here, because the walk
                    // starts at the parent.
                    throw new ArgumentException(nameof(ancestor));
                }

                pChild = pParent;
                pParent = pParent.VisualParent;

                var matrixFromChildToParent = pChild.MatrixToParent;
                outMatrix = outMatrix * matrixFromChildToParent;
            }
            while (pChild != ancestor);

            return outMatrix;
        }

        public Matrix3x2Double MatrixFromParent => this.MatrixToParent.Inverse;

        public Matrix3x2Double MatrixToParent
        {
            get
            {
                // Applies the transform first and then the offset translation, so a point is
                // transformed about the visual's own origin and then shifted. For example, a scale
                // of 2 with offset (10,5) maps (1,1) to (12,7), which HitTestRecursive undoes in
                // the opposite order.
                var offset = this.VisualOffset;
                var translation = Matrix3x2Double.Translation(offset.X, offset.Y);
                var transform = this.VisualTransform;

                if (transform.IsIdentity)
                {
                    return translation;
                }
                else
                {
                    return transform.Value * translation;
                }
            }
        }

        /// <summary>
        /// visualPt is in this visual's local space. The result is the deepest visual hit, this
        /// visual if no child claims the point, or null if this visual's own local test fails.
        /// Children are never tested at points outside their parent's hit area.
        /// </summary>
        protected internal Visual? HitTestRecursive(
            Point2Double visualPt)
        {
            this.VerifyAccess();

            if (!this.HitTestLocal(visualPt))
            {
                return null;
            }

            var nVisualChildren = this.VisualChildrenCount;

            // Use reverse iterator, since higher z-order children get precedence
            for (int i = nVisualChildren - 1; i >= 0; --i)
            {
                var visualChild = this.GetVisualChild(i);

                var visualChildTransform = visualChild.VisualTransform.Value;
                // NOTE: Can't reject invalid child transforms because content is resized prior
                //       to layout being complete, which can result in zero-sized child elements,
                //       which are caught by the following check.

                if (!visualChildTransform.HasInverse)
                {
                    // If the child transform matrix can't be inverted, then
                    // this child is by definition not hit-testable.
                    continue;
                }

                var visualChildOffset = visualChild.VisualOffset;
                // Maps the parent-space point into the child's space by undoing MatrixToParent in
                // reverse: first subtract the offset, then apply the inverse transform. For offset
                // (10,5) and scale 2, the point (12,7) becomes (2,2) and then (1,1).
                var translatedVisualPt = new Point2Double(visualPt.X - visualChildOffset.X, visualPt.Y - visualChildOffset.Y);
                var visualChildTransformInv = visualChildTransform.Inverse;

                var transformedVisualPt = visualChildTransformInv.Transform(translatedVisualPt);

                var hit = visualChild.HitTestRecursive(transformedVisualPt);

                if (hit is not null)
                {
                    return hit;
                }
            }

            // No child claimed the point, so this visual itself is the hit.
            return this;
        }

        protected internal virtual bool HitTestLocal(Point2Double visualPt)
        {
            this.VerifyAccess();

            // transparent items denote opt-out of hit-testing
            if (this.VisualOpacity == 0)
            {
                return false;
            }

            var visualClip = this.VisualClip;
            if (visualClip.IsEmpty)
            {
                return false;
            }

            return visualClip.FillContains(visualPt);
        }

        internal void RenderVisualTree(
            CompositionTarget target,
            IDrawingContext dc)
        {
            // Draws this visual and then its children in index order, all inside this visual's
            // transform, clip and opacity scope, so later children paint over earlier ones.
            using (this.ApplyLocalTransforms(dc))
            {
                this.Render(dc);
                // Reported after this visual's own drawing and before any of its children.
                target.NotifyVisualRendered(this);

                // One state block is saved lazily, on the first child that will draw, and restored
                // after each child. Every child therefore starts from the state this visual set up
                // rather than one left behind by a sibling, and visuals with no drawable children
                // never save a block.
                IDrawingStateBlock1? dsb = null;
                var c = this.VisualChildrenCount;

                for (int i = 0; i < c; ++i)
                {
                    var child = this.GetVisualChild(i);

                    // Children with zero opacity or an empty clip are skipped together with their
                    // whole subtrees, matching the cases HitTestLocal refuses.
                    if (child.VisualOpacity > 0 && !child.VisualClip.IsEmpty)
                    {
                        dsb ??= dc.SaveDrawingState();

                        child.RenderVisualTree(target, dc);
                        dc.RestoreDrawingState(dsb);
                    }
                }

                // Releases the saved block, if any. The enclosing using then unwinds this visual's
                // antialias, transform, clip and layer changes.
                DisposableUtil.Free(ref dsb);
            }
        }

        internal virtual void Render(IDrawingContext dc)
        {
            // The base Visual has no rendering code because, by definition, Visual should
            // represent a node in the visual tree that takes part in hit-testing and takes
            // part in transforms, but has no other implementation. It is meant to facilitate
            // generic system-wide grouping of visuals and transforms, but provide no additional
            // base functionality beyond that.
        }

        private static AntialiasMode ConvertBorderModeToAntialiasMode(VisualBorderMode effectiveBorderMode)
        {
            // Maps the border mode to the antialias mode used for clip edges: Soft gives
            // per-primitive antialiasing and Hard gives aliased edges. Any other value throws.
            switch (effectiveBorderMode)
            {
                case VisualBorderMode.Soft:
                    return AntialiasMode.PerPrimitive;

                case VisualBorderMode.Hard:
                    return AntialiasMode.Aliased;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(effectiveBorderMode);
            }
        }

        /// <summary>
        /// Pushes this visual's antialias mode, transform and, when needed, a clip or opacity layer
        /// onto dc. It returns one disposable that undoes them, which the caller must dispose
        /// before drawing anything outside this visual, as RenderVisualTree does with using.
        /// </summary>
        internal IDisposable ApplyLocalTransforms(IDrawingContext dc)
        {
            IDisposable? disposables = null;

            var edgeMode = this.VisualEdgeMode;
            var borderMode = this.VisualBorderMode;
            var offset = this.VisualOffset;
            var visualTransform = this.VisualTransform;
            var clip = this.VisualClip;
            var renderOpacity = this.VisualOpacity;

            // Only the Aliased edge mode turns antialiasing off; the Unspecified default and every
            // other edge mode use per-primitive antialiasing. The mode is pushed only when it
            // differs from the one already in effect.
            var antialiasMode = edgeMode == EdgeMode.Aliased
                ? AntialiasMode.Aliased
                : AntialiasMode.PerPrimitive;

            if (antialiasMode != dc.AntialiasMode)
            {
                disposables = Disposable.Combine(disposables, dc.UseAntialiasMode(antialiasMode), false);
            }

            Matrix3x2Double matrixLocal;

            // Builds the same transform-then-offset matrix as MatrixToParent, skipping the
            // multiplications when the transform is identity or the offset is zero.
            if (visualTransform.IsIdentity)
            {
                matrixLocal = Matrix3x2Double.Identity;
            }
            else
            {
                matrixLocal = visualTransform.Value;
            }

            if (offset.X != 0 || offset.Y != 0)
            {
                matrixLocal *= Matrix3x2Double.Translation(offset.X, offset.Y);
            }

            // Composing ahead of the current dc transform maps this visual's space through all
            // ancestors to the target.
            var matrixFinal = matrixLocal * dc.Transform;
            // The drawing context takes a single-precision matrix, so the composed double matrix
            // is narrowed here.
            var matrixFinalF = (Matrix3x2Float)matrixFinal;

            // The transform is pushed before any clip, so the clip rectangle or geometry is read
            // in this visual's local coordinates.
            var transformDisposable = dc.UseTransform(matrixFinalF);

            // If this isn't an infinite clip, or the visual's opacity is not 100%,
            // we will need to apply clipping and/or opacity. The design style here is
            // to use the minimum number of layers possible since multiple layers may
            // incur a heavy performance penalty. In particular, when an axis-aligned
            // rectangular clip is applicable, this will be achieved through a push/pop
            // axis aligned clip rect without creating a new layer.
            var clipRect = (clip as RectangleGeometry);
            if (!clip.IsInfinite || renderOpacity != 1)
            {
                // The axis-aligned clip is used only when full opacity is wanted, the clip is an
                // unrounded rectangle, and the final matrix keeps rectangles axis-aligned. A
                // rotated or skewed view, a rounded or non-rectangular clip, or partial opacity
                // all fall back to a layer.
                if (renderOpacity == 1
                    && clipRect is not null
                    && matrixFinal.IsRectilinear
                    && !clipRect.IsRounded())
                {
                    var rectangle = (RectFloat)clipRect.Rect;
                    var antialiasMode1 = ConvertBorderModeToAntialiasMode(borderMode);
                    var axisOpacityMask = dc.UseAxisAlignedClip(rectangle, antialiasMode1);
                    disposables = Disposable.Combine(disposables, axisOpacityMask, true);
                }
                else
                {
                    var aliasMode = ConvertBorderModeToAntialiasMode(borderMode);

                    // The layer bounds are infinite. A geometric mask is passed only for a finite
                    // clip, so a layer that exists just for opacity has no mask.
                    var opacityMask = dc.UseLayer(
                        RectDouble.Infinite,
                        clip.IsInfinite ? null : clip,
                        aliasMode,
                        null,
                        renderOpacity,
                        null,
                        LayerOptions.None);

                    disposables = Disposable.Combine(disposables, opacityMask, true);
                }
            }

            disposables = Disposable.Combine(disposables, transformDisposable, true);

            return disposables;
        }

        protected internal void InvalidatePlacement()
        {
            // The three invalidation entry points differ only in the flag they pass to the shared
            // Invalidate propagation.
            this.Invalidate(VisualInvalidationFlags.Placement);
        }

        protected internal void InvalidateRender()
        {
            this.Invalidate(VisualInvalidationFlags.Render);
        }

        protected internal void InvalidateHitTest()
        {
            this.Invalidate(VisualInvalidationFlags.HitTest);
        }

        internal event VisualInvalidatedEventHandler? VisualInvalidated;

        private void Invalidate(VisualInvalidationFlags flags)
        {
            // Notification order is this visual's hook, then every composition target on this
            // visual or any ancestor, then VisualInvalidated subscribers, then only the direct
            // parent's OnChildVisualInvalidated. The base parent hook does nothing, so propagation
            // does not climb further through it.
            this.OnInvalidated(flags);

            NotifyCompositionTargetsOfInvalidation(this, flags);
            this.VisualInvalidated.Raise(this, this, flags);

            var visualParent = this.VisualParent;
            visualParent?.NotifyChildVisualInvalidated(this, flags);
        }

        protected virtual void OnInvalidated(VisualInvalidationFlags flags)
        {
            // This is just a notification that we invalid.  Actual work is in notification events.
        }

        private static void NotifyCompositionTargetsOfInvalidation(Visual visual, VisualInvalidationFlags flags)
        {
            // Targets are collected by walking the ancestor chain, so a target attached at the
            // root hears about invalidations of every visual beneath it.
            Validate.IsNotNull(visual);

            foreach (var ct in EnumerateCompositionTargets(visual))
            {
                ct.NotifyVisualInvalidated(visual, flags);
            }
        }

        protected internal virtual void OnChildVisualInvalidated(Visual childVisual, VisualInvalidationFlags flags)
        {
        }

        private void NotifyChildVisualInvalidated(Visual childVisual, VisualInvalidationFlags flags)
        {
            this.OnChildVisualInvalidated(childVisual, flags);
        }

        protected static IEnumerable<CompositionTarget> EnumerateCompositionTargets(Visual visual)
        {
            // Lazily yields targets from this visual up to the root, nearest first. The chain is
            // re-read each time the sequence is enumerated, so it reflects the tree as it is at
            // that moment.
            while (visual is not null)
            {
                if (visual.compositionTargets is not null)
                {
                    foreach (var compositionTarget in visual.compositionTargets)
                    {
                        yield return compositionTarget;
                    }
                }

                visual = visual.VisualParent;
            }
        }

        internal void NotifyAttachedToCompositionTarget(CompositionTarget compositionTarget)
        {
            this.VerifyAccess();

            // A visual may be attached to several composition targets, but to each one at most
            // once; a duplicate attach throws.
            if (this.compositionTargets is null)
            {
                this.compositionTargets = new List<CompositionTarget>(1);
            }

            if (this.compositionTargets.Contains(compositionTarget))
            {
                throw new InternalErrorException("This Visual is already attached to the given CompositionTarget");
            }

            this.compositionTargets.Add(compositionTarget);
        }

        internal void NotifyDetachedFromCompositionTarget(CompositionTarget compositionTarget)
        {
            this.VerifyAccess();

            var compositionTargetCollection = this.compositionTargets;

            // We don't call back into user code until after we check this condition, so if it
            // is not met then we're trashing internal state
            if (compositionTargetCollection is null || !compositionTargetCollection.Contains(compositionTarget))
            {
                throw new InvalidOperationException("This Visual was never attached to the given CompositionTarget");
            }

            // The list is dropped once it is empty, so null keeps meaning that no targets are
            // attached.
            this.compositionTargets.Remove(compositionTarget);

            if (!this.compositionTargets.Any())
            {
                this.compositionTargets = null;
            }
        }

        internal override HierarchicalObject? GetHierarchyParent()
        {
            // Exposes the visual tree as the generic hierarchy that HierarchicalObject uses.
            return this.VisualParent;
        }

        internal override IEnumerator<HierarchicalObject> GetHierarchyChildrenEnumerator()
        {
            return this.GetVisualChildrenEnumerator();
        }

        /// <summary>
        /// The setter is private, and within Visual it is assigned only by InsertVisualChild and
        /// RemoveVisualChildAt. This keeps the parent pointer and the parent's child list in step.
        /// </summary>
        protected internal Visual? VisualParent
        {
            get
            {
                this.VerifyAccess();
                return this.visualParent;
            }

            private set
            {
                this.VerifyAccess();

                if (!object.ReferenceEquals(value, this.visualParent))
                {
                    // When we are parented, we want to invalidate ourselves in the new context
                    // When we are unparented, we also want to invalidate ourselves in the old context
                    // (ie. before we unparent)
                    if (value is null)
                    {
                        this.InvalidateRender();
                    }

                    var oldParent = this.visualParent;

                    this.visualParent = value;

                    // Since the cache must be dependent "all the way to the root", we must blow
                    // it away when the parent changes (the common route of need for invalidation
                    // is from leaf-to-root, so invalidation of a visual won't reach us).
                    // Blowing away the cache here takes care of that.
                    this.dynamicWorldVisualClip = null;

                    // Runs after the field and the clip cache are updated, so handlers already see
                    // the new parent.
                    this.OnVisualParentChangedInternal(oldParent, this.visualParent);
                }
            }
        }

        internal event EventHandler? VisualParentChanged;

        private void OnVisualParentChangedInternal(Visual? oldParent, Visual? newParent)
        {
            // Targets are looked up from the old and new parents rather than from this visual, so
            // only targets of the tree being left or joined are told. Targets attached directly to
            // this visual are not notified by this step.
            this.NotifyHierarchyParentChanged();
            this.OnVisualParentChanged(oldParent, newParent);

            if (oldParent is not null)
            {
                foreach (var ct in EnumerateCompositionTargets(oldParent))
                {
                    ct.NotifyVisualTreeDisconnected(this);
                }
            }

            if (newParent is not null)
            {
                foreach (var ct in EnumerateCompositionTargets(newParent))
                {
                    ct.NotifyVisualTreeConnected(this);
                }
            }

            this.VisualParentChanged.Raise(this);
        }

        protected virtual void OnVisualParentChanged(Visual? oldParent, Visual? newParent)
        {
        }

        protected internal int VisualChildrenCount
        {
            get
            {
                this.VerifyAccess();

                // A null list means the visual has no children, so the count is zero.
                if (this.visualChildren is not null)
                {
                    return this.visualChildren.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        private void EnsureVisualChildrenCollectionCreated()
        {
            if (this.visualChildren is null)
            {
                this.visualChildren = new List<Visual>();
            }
        }

        protected internal IEnumerator<Visual> GetVisualChildrenEnumerator()
        {
            this.VerifyAccess();

            if (this.visualChildren is null)
            {
                // Returns an empty enumerator instead of allocating a list for a childless visual.
                return default(EmptyEnumerator<Visual>);
            }
            else
            {
                return this.visualChildren.GetEnumerator();
            }
        }

        protected internal Visual GetVisualChild(int index)
        {
            this.VerifyAccess();
            // With no children the allowed range is 0 to -1, which no index satisfies, so the
            // null-forgiving list access that follows is reached only when children exist.
            Validate.IsClamped(index, 0, this.VisualChildrenCount - 1);

            return this.visualChildren![index];
        }

        protected internal bool ContainsVisualChild(Visual childVisual)
        {
            if (childVisual is null)
            {
                return false;
            }

            // Membership is decided by the child's parent pointer rather than a list search. A
            // null argument returns false.
            return object.ReferenceEquals(childVisual.VisualParent, this);
        }

        protected internal int IndexOfVisualChild(Visual childVisual)
        {
            Validate.IsNotNull(childVisual);
            this.VerifyAccess();

            if (!this.ContainsVisualChild(childVisual))
            {
                return -1;
            }

            // The parent link has already been confirmed, so a linear search finds the position.
            var nChildren = this.visualChildren!.Count;

            for (int i = 0; i < nChildren; ++i)
            {
                if (object.ReferenceEquals(this.GetVisualChild(i), childVisual))
                {
                    return i;
                }
            }

            // Reaching this point means the child points at this visual as its parent but is
            // missing from the list, which signals broken internal state.
            throw new InternalErrorException();
        }

        protected internal void AddVisualChild(Visual childVisual)
        {
            this.InsertVisualChild(this.VisualChildrenCount, childVisual);
        }

        protected internal void InsertVisualChild(int index, Visual childVisual)
        {
            Validate.IsNotNull(childVisual);
            this.VerifyAccess();
            // index may equal the count to append at the end, which is how AddVisualChild uses it.
            Validate.IsClamped(index, 0, this.VisualChildrenCount);

            // A visual has at most one parent, so a child that already has one must first be
            // removed from that parent.
            if (childVisual.VisualParent is not null)
            {
                throw new InvalidOperationException("childVisual already has a VisualParent");
            }

            this.EnsureVisualChildrenCollectionCreated();

            // The child is placed in the list before its parent is set. By the time connection
            // notifications and OnVisualChildrenChanged run, IndexOfVisualChild can already find
            // it.
            this.visualChildren!.Insert(index, childVisual);
            childVisual.VisualParent = this;

            this.OnVisualChildrenChanged(childVisual, null);

            // Invalidating this parent reports the change to every composition target on it and
            // above.
            this.InvalidateRender();
        }

        protected internal void MoveVisualChild(int srcIndex, int dstIndex)
        {
            this.VerifyAccess();

            if (this.visualChildren is null)
            {
                // With no children there is nothing to move, so any srcIndex is out of range.
                throw new ArgumentOutOfRangeException(nameof(srcIndex));
            }

            // Both indices must address existing items, so dstIndex cannot equal the count.
            Validate.Begin()
                .IsIndexInBounds(this.visualChildren, srcIndex, nameof(this.visualChildren))
                .IsIndexInBounds(this.visualChildren, dstIndex, nameof(this.visualChildren))
                .Check();

            if (srcIndex == dstIndex)
            {
                return;
            }

            // e.g. with srcIndex == 2, dstIndex == 4, we want to move item #2 into position 4 which will
            // end up being just after the old item #4
            //
            // e.g. with srcIndex == 4, dstIndex == 2, we want to move item #4 into position 2
            //
            // e.g. srcIndex == 7, dstIndex == 5
            //
            // e.g. applied to item list { A, B, C, D, E, F, G, H }
            //
            // In the forward case:
            //   srcIndex = 2, dstIndex = 4
            //   move C to the old-D position4
            //   change the destination to 3 because the source gets removed BEFORE the insertion.

            int removalIndex = srcIndex;
            int insertionIndex = dstIndex;

            // If removing from before the insertion point, account for how the insertion index will shift
            if (srcIndex > removalIndex)
            {
                --insertionIndex;
            }

            var item = this.visualChildren![removalIndex];

            this.visualChildren!.RemoveAt(removalIndex);
            this.visualChildren.Insert(insertionIndex, item);

            // Only the moved child's placement and this parent's render are invalidated. Parent
            // pointers and composition-target connections stay as they are because the child never
            // leaves this visual, and OnVisualChildrenChanged is not raised for a move.
            item.InvalidatePlacement();
            this.InvalidateRender();
        }

        protected internal void RemoveVisualChild(Visual childVisual)
        {
            Validate.IsNotNull(childVisual);
            this.VerifyAccess();

            // Checking the parent pointer first gives a clear error for a visual that is not a
            // child here, and ensures the index lookup below cannot return -1.
            if (!this.ContainsVisualChild(childVisual))
            {
                throw new InvalidOperationException("childVisual is not our child");
            }

            var index = this.IndexOfVisualChild(childVisual);
            this.RemoveVisualChildAt(index);
        }

        protected internal void RemoveVisualChildAt(int index)
        {
            this.VerifyAccess();
            Validate.IsClamped(index, 0, this.visualChildren!.Count - 1);

            var visual = this.visualChildren![index];
            this.visualChildren!.RemoveAt(index);

            // The list is dropped when it empties, restoring the null-means-no-children state.
            if (!this.visualChildren.Any())
            {
                this.visualChildren = null;
            }

            // The parent is cleared after the child leaves the list. Clearing it makes the setter
            // invalidate render while the old parent link still exists, so the old tree's targets
            // learn about the area the child vacated.
            visual.VisualParent = null;
            // Notified after the parent link is cleared, so the hook sees the child already
            // detached.
            this.OnVisualChildrenChanged(null, visual);

            this.InvalidateRender();
        }

        protected virtual void OnVisualChildrenChanged(Visual? visualAdded, Visual? visualRemoved)
        {
            // Just a notification, no work for us to do here
        }

        public bool IsDescendantOf(Visual ancestor)
        {
            Validate.IsNotNull(ancestor);

            // Walks parent pointers only, starting above this visual, so a visual is never its own
            // descendant.
            for (var parent = this.VisualParent; parent is not null; parent = parent.VisualParent)
            {
                if (object.ReferenceEquals(parent, ancestor))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsAncestorOf(Visual descendant)
        {
            Validate.IsNotNull(descendant);

            // The walk starts at the descendant's parent, so a visual is not its own ancestor.
            for (var parent = descendant.VisualParent; parent is not null; parent = parent.VisualParent)
            {
                if (object.ReferenceEquals(parent, this))
                {
                    return true;
                }
            }

            return false;
        }

        protected internal EdgeMode VisualEdgeMode
        {
            get => (EdgeMode)this.GetValue(VisualEdgeModeProperty);
            set => this.SetValue(VisualEdgeModeProperty, value);
        }
        /// <summary>
        /// Registered as inherited and defaulting to Unspecified, which ApplyLocalTransforms treats
        /// as antialiased.
        /// </summary>
        protected internal static readonly DependencyProperty VisualEdgeModeProperty =
            VisualProperty.Register(
                nameof(VisualEdgeMode),
                typeof(EdgeMode),
                typeof(Visual),
                new VisualPropertyMetadata(
                    EdgeMode.Unspecified,
                    VisualPropertyMetadataOptions.Inherits | VisualPropertyMetadataOptions.AffectsRender));

        protected internal VisualBorderMode VisualBorderMode
        {
            get => (VisualBorderMode)this.GetValue(VisualBorderModeProperty);
            protected set => this.SetValue(VisualBorderModeProperty, value);
        }
        /// <summary>
        /// Registered as inherited. The default of Soft gives antialiased clip edges through
        /// ConvertBorderModeToAntialiasMode.
        /// </summary>
        protected internal static readonly DependencyProperty VisualBorderModeProperty =
            VisualProperty.Register(
                nameof(VisualBorderMode),
                typeof(VisualBorderMode),
                typeof(Visual),
                new VisualPropertyMetadata(
                    VisualBorderMode.Soft,
                    VisualPropertyMetadataOptions.Inherits | VisualPropertyMetadataOptions.AffectsRender));

        protected internal Vector2Double VisualOffset
        {
            get => (Vector2Double)this.GetValue(VisualOffsetProperty);
            protected set => this.SetValue(VisualOffsetProperty, value);
        }
        /// <summary>
        /// Defaults to zero and must be finite. A change counts as a placement change rather than a
        /// render change.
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

        protected internal Geometry VisualClip
        {
            get => (Geometry)this.GetValue(VisualClipProperty);
            protected set => this.SetValue(VisualClipProperty, value);
        }
        /// <summary>
        /// Defaults to the infinite geometry, for which ApplyLocalTransforms pushes no clip and
        /// HitTestLocal relies on FillContains of that geometry. Values pass through the geometry
        /// coercion callback.
        /// </summary>
        protected internal static readonly DependencyProperty VisualClipProperty =
            VisualProperty.Register(
                nameof(VisualClip),
                typeof(Geometry),
                typeof(Visual),
                new VisualPropertyMetadata(
                    Geometry.Infinite,
                    VisualPropertyMetadataOptions.AffectsPlacement,
                    null,
                    null,
                    Geometry.CoerceGeometryPropertyInfiniteCallback));

        /// <summary>
        /// Shared path used to bind the dynamic world clip geometries to the VisualClip property.
        /// </summary>
        private static readonly PropertyPath visualClipPropertyPath =
            new(VisualClipProperty);

        /// <summary>
        /// The geometry is built on first request and reused until the parent changes. Because it
        /// is bound to the clip properties rather than copied from them, later clip edits flow into
        /// it without a rebuild.
        /// </summary>
        internal Geometry GetDynamicWorldVisualClip()
        {
            this.VerifyAccess();

            if (this.dynamicWorldVisualClip is null)
            {
                this.dynamicWorldVisualClip = this.CreateDynamicWorldVisualClip();
            }

            return this.dynamicWorldVisualClip;
        }

        private Geometry CreateDynamicWorldVisualClip()
        {
            var visualParent = this.VisualParent;

            if (visualParent is null)
            {
                // No parent means no clip in the positive direction, so only clip "our" clip.
                var geometry = new TransformedGeometry();
                geometry.SetBinding(TransformedGeometry.GeometryProperty, this, visualClipPropertyPath, BindingMode.OneWay);
                return geometry;
            }
            else
            {
                // There's a parent, so we need to "recurse" its clip and merge it with our own
                // so we can find the area of intersection. We also transform our own clip down
                // into the context of the parent.
                var geometry = new VisualClippingGeometry(); // intersection of parent's clip and our transformed clip
                // Geometry1 follows the parent's VisualClip and Geometry2 follows this visual's
                // own VisualClip.
                geometry.SetBinding(CombinedGeometry.Geometry1Property, visualParent, visualClipPropertyPath, BindingMode.OneWay);
                geometry.SetBinding(CombinedGeometry.Geometry2Property, this, visualClipPropertyPath, BindingMode.OneWay);
                return geometry;
            }
        }

        protected internal double VisualOpacity
        {
            get => (double)this.GetValue(VisualOpacityProperty);
            protected set => this.SetValue(VisualOpacityProperty, value);
        }
        /// <summary>
        /// Defaults to 1, which is fully opaque. Values must pass ValidateVisualOpacityValue and
        /// are then coerced by CoerceVisualOpacityProperty.
        /// </summary>
        protected internal static readonly DependencyProperty VisualOpacityProperty =
            VisualProperty.Register(
                nameof(VisualOpacity),
                typeof(double),
                typeof(Visual),
                new VisualPropertyMetadata(
                    DoubleUtil.GetBoxed(1),
                    VisualPropertyMetadataOptions.AffectsRender,
                    null,
                    null,
                    (dO, bV) => ((Visual)dO).CoerceVisualOpacityProperty(bV)),
                ValidateVisualOpacityValue);

        private object CoerceVisualOpacityProperty(object baseValue)
        {
            // With a granularity set, opacity is rounded to the nearest multiple of 1/granularity,
            // halves away from zero, and then clamped to 0..1. For example, granularity 4 turns
            // 0.3 into round(1.2)/4 = 0.25, turns 0.375 into round(1.5)/4 = 0.5, and turns 1.3
            // into 1.25, which is clamped to 1. A NaN granularity skips the rounding.
            double granularity = this.VisualOpacityGranularity;
            double opacity = (double)baseValue;
            double opacity2 = double.IsNaN(granularity) ? opacity : (Math.Round(opacity * granularity, MidpointRounding.AwayFromZero) / granularity);
            double opacity3 = Math.Clamp(opacity2, 0, 1);
            return opacity3;
        }

        private static bool ValidateVisualOpacityValue(object? value)
        {
            // Rejects null, non-double values, NaN and infinities. Finite values outside 0..1 pass
            // here and are clamped by the coercion.
            return value is not null && value is double doubleValue && doubleValue.IsFinite();
        }

        protected internal double VisualOpacityGranularity
        {
            get => (double)this.GetValue(VisualOpacityGranularityProperty);
            set => this.SetValue(VisualOpacityGranularityProperty, DoubleUtil.GetBoxed(value));
        }
        /// <summary>
        /// Defaults to NaN, which means opacity is not rounded.
        /// </summary>
        protected internal static readonly DependencyProperty VisualOpacityGranularityProperty =
            VisualProperty.Register(
                nameof(VisualOpacityGranularity),
                typeof(double),
                typeof(Visual),
                new VisualPropertyMetadata(
                    DoubleUtil.GetBoxed(double.NaN),
                    new PropertyChangedCallback((s, e) => ((Visual)s).VisualOpacityGranularityPropertyChanged(e))));

        private void VisualOpacityGranularityPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Re-runs opacity coercion so the stored opacity reflects the new granularity right
            // away.
            this.CoerceValue(VisualOpacityProperty);
        }

        protected internal Transform VisualTransform
        {
            get => (Transform)this.GetValue(VisualTransformProperty);
            protected set => this.SetValue(VisualTransformProperty, value);
        }
        /// <summary>
        /// Defaults to identity, which MatrixToParent and ApplyLocalTransforms short-circuit.
        /// Values pass through the transform coercion callback.
        /// </summary>
        protected internal static readonly DependencyProperty VisualTransformProperty =
            VisualProperty.Register(
                nameof(VisualTransform),
                typeof(Transform),
                typeof(Visual),
                new VisualPropertyMetadata(
                    Transform.Identity,
                    VisualPropertyMetadataOptions.AffectsPlacement,
                    null,
                    null,
                    Transform.CoerceTransformPropertyCallback));

        internal override IRoutedEventSink? GetEventParent()
        {
            // Routed events bubble to the visual parent. A root visual hands off to its
            // presentation source, and the result is null if there is none.
            var parent = (IRoutedEventSink?)this.VisualParent
                ?? PresentationSource.FromVisual(this);

            return parent;
        }
    }
}
