/*
 * Connects a root visual to a rendering surface. Setting RootVisual detaches the old visual and
 * attaches the new one, with virtual hooks around each step for derived targets. Derived classes
 * supply the device matrices and call RenderVisualTree to draw. Two per-visual caches hold each
 * visual's dynamic clip transformed into target space and the bounds recorded at its last render,
 * and both entries are dropped when the visual's subtree is disconnected. Invalidations reported
 * by visuals go first to a virtual hook and then to the VisualInvalidated event.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;

namespace PaintDotNet.UI
{
    internal abstract class CompositionTarget
        : BasicObject,
          IDisposable
    {
        private bool isDisposed;

        public bool IsDisposed => this.isDisposed;

        // RootVisual provides the visual tree for this composition target
        public static readonly DependencyProperty RootVisualProperty = BasicProperty.Register(
            nameof(RootVisual),
            typeof(Visual),
            typeof(CompositionTarget),
            new BasicPropertyMetadata(
                default(Visual),
                (s, e) => ((CompositionTarget)s).RootVisualPropertyChanged(e)));

        public Visual RootVisual
        {
            get => (Visual)this.GetValue(RootVisualProperty);
            set => this.SetValue(RootVisualProperty, value);
        }
        protected virtual void OnDetachingRootVisual(Visual oldRootVisual) { }
        protected virtual void OnDetachedRootVisual(Visual oldRootVisual) { }
        protected virtual void OnAttachingRootVisual(Visual newRootVisual) { }
        protected virtual void OnAttachedRootVisual(Visual newRootVisual) { }
        protected virtual void OnRootVisualChanged(Visual oldValue, Visual newValue) { }
        /// <summary>
        /// The old value is fully detached before the new one is attached, and OnRootVisualChanged
        /// runs last, so derived code sees both transitions finished. Either side is skipped when
        /// null; for example, the first assignment runs only the attach steps.
        /// </summary>
        private void RootVisualPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            Visual oldValue = (Visual)e.OldValue;

            if (oldValue != null)
            {
                this.OnDetachingRootVisual(oldValue);
                oldValue.NotifyDetachedFromCompositionTarget(this);
                this.OnDetachedRootVisual(oldValue);
            }

            Visual newValue = (Visual)e.NewValue;
            if (newValue != null)
            {
                this.OnAttachingRootVisual(newValue);
                newValue.NotifyAttachedToCompositionTarget(this);
                this.OnAttachedRootVisual(newValue);
            }
            
            this.OnRootVisualChanged(oldValue, newValue);
        }

        /// <summary>
        /// Target-space bounds captured by NotifyVisualRendered and read back by
        /// TryGetLastTargetRenderBounds.
        /// </summary>
        private readonly Dictionary<Visual, RectDouble> visualToLastTargetRenderBoundsMap = new Dictionary<Visual, RectDouble>();
        /// <summary>
        /// Holds one reusable TransformedGeometry per visual, which is refreshed on each
        /// GetTargetRenderBounds call instead of being rebuilt.
        /// </summary>
        private readonly Dictionary<Visual, TransformedGeometry> visualToDynamicTargetClipMap = new Dictionary<Visual, TransformedGeometry>();

        protected CompositionTarget()
        {
        }

        /// <summary>
        /// The finalizer passes false and leaves isDisposed unset.
        /// </summary>
        ~CompositionTarget() => this.Dispose(false);

        public void Dispose()
        {
            this.VerifyAccess();

            // The flag is set before Dispose(true) runs, so a repeated or nested Dispose call does
            // nothing.
            if (!this.isDisposed)
            {
                this.isDisposed = true;
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public abstract Matrix3x2Double MatrixToDevice { get; }
        public abstract Matrix3x2Double MatrixFromDevice { get; }

        /// <summary>
        /// Draws nothing when no root visual is attached; otherwise the root renders its tree
        /// against this target.
        /// </summary>
        protected void RenderVisualTree(IDrawingContext dc, RectFloat clipRect)
        {
            var visual = this.RootVisual;
            if (visual == null)
            {
                return;
            }

            visual.RenderVisualTree(this, dc);
        }

        /// <summary>
        /// Computes the bounds now and overwrites any earlier entry for the same visual.
        /// </summary>
        internal void NotifyVisualRendered(Visual visual)
        {
            var lastTargetRenderBounds = this.GetTargetRenderBounds(visual);
            this.visualToLastTargetRenderBoundsMap[visual] = lastTargetRenderBounds;
        }

        /// <summary>
        /// The derived hook runs before external subscribers of VisualInvalidated are raised.
        /// </summary>
        internal void NotifyVisualInvalidated(Visual sourceVisual, VisualInvalidationFlags flags)
        {
            this.OnVisualInvalidated(sourceVisual, flags);
            this.VisualInvalidated.Raise(this, sourceVisual, flags);
        }

        internal event VisualInvalidatedEventHandler VisualInvalidated;
        protected virtual void OnVisualInvalidated(Visual visual, VisualInvalidationFlags flags)
        {
        }

        internal void NotifyVisualTreeConnected(Visual visual)
        {
            this.VerifyAccess();

            this.OnVisualTreeConnected(visual);
        }

        protected virtual void OnVisualTreeConnected(Visual visual)
        {
        }

        internal void NotifyVisualTreeDisconnected(Visual visual)
        {
            this.VerifyAccess();

            this.OnVisualTreeDisconnected(visual);

            // Clears both caches for every visual the enumeration yields, so nothing is kept for a
            // detached subtree; a cached clip geometry is trimmed once it has been removed.
            foreach (var currentVisual in visual.EnumerateVisualTree(VisualTreeEnumerationOrder.DepthFirstTopDown))
            {
                this.visualToLastTargetRenderBoundsMap.Remove(currentVisual);

                if (this.visualToDynamicTargetClipMap.TryGetValue(currentVisual, out TransformedGeometry transformedTargetClip))
                {
                    this.visualToDynamicTargetClipMap.Remove(currentVisual);
                    transformedTargetClip.Trim();
                }
            }
        }

        protected virtual void OnVisualTreeDisconnected(Visual visual)
        {
        }

        /// <summary>
        /// Returns null when the visual has no recorded render, including after its subtree was
        /// disconnected.
        /// </summary>
        protected RectDouble? TryGetLastTargetRenderBounds(Visual visual)
        {
            if (!this.visualToLastTargetRenderBoundsMap.TryGetValue(visual, out RectDouble lastTargetRenderBounds))
            {
                return null;
            }
            else
            {
                return lastTargetRenderBounds;
            }
        }

        /// <summary>
        /// Builds the visual-to-target matrix, uses it to place the visual's dynamic world clip
        /// into target space, and returns that geometry's bounds. Throws InvalidOperationException
        /// through GetMatrixFromVisual when RootVisual is null. As a side effect, it creates or
        /// updates the visual's cached clip entry.
        /// </summary>
        protected internal RectDouble GetTargetRenderBounds(Visual visual)
        {
            Validate.IsNotNull(visual, nameof(visual));

            var visualToTargetTx = this.GetMatrixFromVisual(visual);
            var dynamicTargetClip = this.GetDynamicTargetClip(visual, visualToTargetTx);
            return dynamicTargetClip.Bounds;
        }

        /// <summary>
        /// The cached geometry's inner Geometry and its matrix are overwritten on each call, so the
        /// returned object reflects the latest clip and transform rather than a snapshot.
        /// </summary>
        private Geometry GetDynamicTargetClip(Visual visual, Matrix3x2Double visualToTargetTx)
        {
            if (!this.visualToDynamicTargetClipMap.TryGetValue(visual, out TransformedGeometry transformedTargetClipGeom))
            {
                transformedTargetClipGeom = new TransformedGeometry
                {
                    Transform = new MatrixTransform(),
                };

                this.visualToDynamicTargetClipMap.Add(visual, transformedTargetClipGeom);
            }

            var localVisualClip = visual.GetDynamicWorldVisualClip();
            transformedTargetClipGeom.Geometry = localVisualClip;
            ((MatrixTransform)transformedTargetClipGeom.Transform).Matrix = visualToTargetTx;

            return transformedTargetClipGeom;
        }

        /// <summary>
        /// Maps target space to the visual. It starts from the root's from-parent matrix and, for a
        /// descendant, multiplies the root-to-descendant matrix after it. When the visual is the
        /// root, only the root's matrix is returned.
        /// </summary>
        protected internal Matrix3x2Double GetMatrixToVisual(Visual visual)
        {
            var rootVisual = this.RootVisual;

            if (rootVisual is null)
            {
                throw new InvalidOperationException("RootVisual must be non-null");
            }

            var rootVisualInverse = rootVisual.MatrixFromParent;

            if (rootVisual == visual)
            {
                return rootVisualInverse;
            }

            var visualInverse = rootVisual.GetMatrixToDescendant(visual);
            return rootVisualInverse * visualInverse;
        }

        /// <summary>
        /// Works in the opposite direction from GetMatrixToVisual: the visual's matrix up to the
        /// root, multiplied by the root's to-parent matrix. For the root itself, only the latter is
        /// returned.
        /// </summary>
        protected internal Matrix3x2Double GetMatrixFromVisual(Visual visual)
        {
            var rootVisual = this.RootVisual;

            if ((object)rootVisual is null)
            {
                throw new InvalidOperationException("RootVisual must be non-null");
            }

            var rootVisualTx = rootVisual.MatrixToParent;

            if (visual == rootVisual)
            {
                return rootVisualTx;
            }

            var visualTx = visual.GetMatrixToAncestor(rootVisual);
            return visualTx * rootVisualTx;
        }
    }
}
