/*
 * Provides the base element of a retained UI tree built on Visual. It adds two-pass layout,
 * derived visibility, clipping and transforms, per-instance routed-event handlers, and pointer and
 * keyboard focus state. Measure stores the available size and asks MeasureCore for a desired size,
 * then invalidates arrange. Arrange stores a finite rectangle, and ArrangeCore turns it into
 * RenderSize, VisualOffset, VisualClip and VisualTransform before requesting a render.
 * Invalidation is lazy: InvalidateMeasure and InvalidateArrange raise bubbling routed events and
 * enqueue with LayoutManager unless a handler marks the event handled. Derived flags such as
 * IsVisible, IsEnabled and IsPointerOver come from coercion callbacks, which read parent values or
 * counters kept by class handlers registered in the static constructor.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.ComponentModel.Dispatch;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.Composition;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;
using PaintDotNet.UI.Media.Effects;
using PaintDotNet.UI.Data;
using Systrace = PaintDotNet.Diagnostics.Systrace;
using PaintDotNet.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.ObjectModel;
using BrushCollection = PaintDotNet.UI.Media.BrushCollection;
using DependencyObjectCollection = PaintDotNet.ObjectModel.DependencyObjectCollection;
using Geometry = PaintDotNet.UI.Media.Geometry;
using ImageSource = PaintDotNet.UI.Media.ImageSource;
using Strings = PaintDotNet.StringResources.UICore;
using Transform = PaintDotNet.UI.Media.Transform;
using VisualCollection = PaintDotNet.UI.VisualCollection;
using PaintDotNet.UI.Input;
using System.Linq;
using System.Runtime.CompilerServices;
using PaintDotNet.UI.InteropServices;
using Debug = System.Diagnostics.Debug;
using DependencyPropertyChangedEventHandlerExtensions = PaintDotNet.ObjectModel.DependencyPropertyChangedEventHandlerExtensions;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Subclasses customise behaviour through MeasureCore, ArrangeCore, RenderCore and the virtual
    /// On* hooks. Render and OnEvent are sealed, so the render scope and the per-instance handler
    /// dispatch run for every subclass.
    /// </summary>
    internal abstract class UIElement
        : Visual
    {
        /// <summary>
        /// The default is null and there is no change callback, so setting Name only stores the
        /// value.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            FrameworkProperty.Register(
                nameof(Name),
                typeof(string),
                typeof(UIElement),
                new FrameworkPropertyMetadata(null));

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        /// <summary>
        /// Inherits passes the value down the tree, and the coercion callback lets a disabled UI
        /// parent force a child to false even when the child's own value is true.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            FrameworkProperty.Register(
                nameof(IsEnabled),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(true),
                    FrameworkPropertyMetadataOptions.Inherits,
                    (s, e) => ((UIElement)s).IsEnabledPropertyChanged(e),
                    null,
                    (dO, bV) => ((UIElement)dO).CoerceIsEnabledProperty(bV)));

        public bool IsEnabled
        {
            // NotNull guards the unboxing, and the cast assumes the stored value is a boxed bool,
            // which the registered type enforces.
            get => (bool)(GetValue(IsEnabledProperty).NotNull());
            set => SetValue(IsEnabledProperty, value.GetBoxed());
        }

        protected virtual void OnIsEnabledChanged(bool oldValue, bool newValue)
        {
        }

        /// <summary>
        /// Unboxes the old and new values and hands them to the virtual hook, so subclasses see
        /// plain bools rather than the event arguments.
        /// </summary>
        private void IsEnabledPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            OnIsEnabledChanged(oldValue, newValue);
        }

        /// <summary>
        /// Coercion can only turn true into false, never false into true. For example, a parent
        /// that is disabled with a child set to true gives false. A parent that is enabled with a
        /// child set to false keeps false. With no UI parent, the child's own value is kept.
        /// </summary>
        private object CoerceIsEnabledProperty(object baseValue)
        {
            var be = (bool)baseValue;
            if (!be)
            {
                return baseValue;
            }

            var uiParent = this.GetUIParent();
            if (uiParent is null)
            {
                return baseValue;
            }

            if (!uiParent.IsEnabled)
            {
                return BooleanUtil.GetBoxed(false);
            }

            return baseValue;
        }

        /// <summary>
        /// Marker objects stored through the InternalTag attached property on the geometries and
        /// transform groups that ArrangeCore creates. A later arrange recognises its own objects by
        /// the marker and mutates them in place, and never mutates a Clip or RenderTransform that
        /// was supplied from outside.
        /// </summary>
        private static readonly object visualClipCachedTag = new object();
        private static readonly object visualTransformGroupTag = new object();

        /// <summary>
        /// Copies the default Opacity (1.0) and Visibility into VisualOpacity at construction,
        /// because the change callbacks that normally keep them in sync only run when those
        /// properties change.
        /// </summary>
        protected UIElement()
        {
            this.UpdateVisualOpacity();
        }

        /// <summary>
        /// Scope object that wraps each call to RenderCore made by Render.
        /// </summary>
        private readonly PaintDotNet.Threading.ProtectedRegion renderRegion = new PaintDotNet.Threading.ProtectedRegion(
            "UIElement::Render",
            ProtectedRegionOptions.CorruptFastFailAssert);

        /// <summary>
        /// Subclasses draw in RenderCore, which runs inside renderRegion's scope. base.Render runs
        /// only after that scope has been left.
        /// </summary>
        internal sealed override void Render(IDrawingContext dc)
        {
            using (renderRegion.UseEnterScope())
            {
                RenderCore(dc);
            }

            base.Render(dc);
        }

        /// <summary>
        /// The default draws nothing, so an element that does not override this contributes only
        /// what base.Render adds.
        /// </summary>
        internal virtual void RenderCore(IDrawingContext dc)
        {
        }

        /// <summary>
        /// Read-only from outside because the key is private. The value comes entirely from
        /// CoerceIsVisibleProperty.
        /// </summary>
        public bool IsVisible => (bool)(GetValue(IsVisibleProperty).NotNull());

        /// <summary>
        /// The default is false, but every read goes through CoerceIsVisibleProperty, which ignores
        /// the base value. Because the coercion reads Opacity, ClipToBounds, RenderSize, Clip and
        /// Visibility, the change paths for each of those call CoerceValue(IsVisibleProperty) to
        /// keep the result current.
        /// </summary>
        private static readonly DependencyPropertyKey IsVisiblePropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsVisible),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    FrameworkPropertyMetadataOptions.Inherits,
                    (s, e) => ((UIElement)s).IsVisiblePropertyChanged(e),
                    null,
                    (dO, bV) => ((UIElement)dO).CoerceIsVisibleProperty(bV)));

        public static readonly DependencyProperty IsVisibleProperty =
            IsVisiblePropertyKey.DependencyProperty;

        public event DependencyPropertyChangedEventHandler? IsVisibleChanged;

        /// <summary>
        /// Forwards each change of the coerced value to subscribers of IsVisibleChanged.
        /// </summary>
        private void IsVisiblePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            IsVisibleChanged?.Raise(this, e);
        }

        /// <summary>
        /// The checks run in order, and the first one that fails returns false. Opacity is only
        /// validated as finite, so a value of 0 or below counts as transparent. For example, with
        /// Opacity 0.5, ClipToBounds true and RenderSize 0x20, the result is false because the size
        /// has no area. The same element with ClipToBounds false passes that check and goes on to
        /// the Clip and Visibility tests.
        /// </summary>
        private object CoerceIsVisibleProperty(object baseValue)
        {
            if (this.Opacity <= double.Epsilon)
            {
                return BooleanUtil.GetBoxed(false);
            }

            if (this.ClipToBounds)
            {
                if (!this.RenderSize.HasArea)
                {
                    return BooleanUtil.GetBoxed(false);
                }
            }

            if (this.Clip.IsEmpty)
            {
                return BooleanUtil.GetBoxed(false);
            }

            if (this.Visibility != Visibility.Visible)
            {
                return BooleanUtil.GetBoxed(false);
            }

            // The parent test comes last. An element can therefore be visible only while its UI
            // parent reports IsVisible true, and that parent applies the same rule to its own
            // parent.
            var uiParent = this.GetUIParent();
            if (uiParent != null)
            {
                if (!uiParent.IsVisible)
                {
                    return BooleanUtil.GetBoxed(false);
                }
            }

            return BooleanUtil.GetBoxed(true);
        }

        /// <summary>
        /// Inherited down the tree and marked AffectsArrange. ArrangeCore copies the effective
        /// value into VisualEdgeMode.
        /// </summary>
        public static readonly DependencyProperty EdgeModeProperty =
            FrameworkProperty.Register(
                nameof(EdgeMode),
                typeof(EdgeMode),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    EdgeMode.Unspecified.GetBoxed(),
                    FrameworkPropertyMetadataOptions.Inherits |
                        FrameworkPropertyMetadataOptions.AffectsArrange));

        public EdgeMode EdgeMode
        {
            get => (EdgeMode)(GetValue(EdgeModeProperty).NotNull());
            set => SetValue(EdgeModeProperty, value.GetBoxed());
        }

        /// <summary>
        /// The default is the identity transform, and the setter rejects null. ArrangeCore combines
        /// this value with RenderTransformOrigin to build VisualTransform.
        /// </summary>
        public static readonly DependencyProperty RenderTransformProperty =
            FrameworkProperty.Register(
                nameof(RenderTransform),
                typeof(Transform),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    Transform.Identity,
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    null,
                    null,
                    Transform.CoerceTransformPropertyCallback));

        public Transform RenderTransform
        {
            get => (Transform)GetValue(RenderTransformProperty).NotNull();
            // NotNull throws on null, so the property never holds null through this setter.
            set => SetValue(RenderTransformProperty, value.NotNull(nameof(value)));
        }

        /// <summary>
        /// Must be finite. It is read either as a fraction of the arranged size or as an absolute
        /// point, depending on RenderTransformOriginUnits.
        /// </summary>
        public static readonly DependencyProperty RenderTransformOriginProperty =
            FrameworkProperty.Register(
                nameof(RenderTransformOrigin),
                typeof(Point2Double),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    Point2Double.BoxedZero,
                    FrameworkPropertyMetadataOptions.AffectsArrange),
                ValidateValueCallbacks.Point2DoubleIsFinite);

        public Point2Double RenderTransformOrigin
        {
            get => (Point2Double)(GetValue(RenderTransformOriginProperty).NotNull());
            set => SetValue(RenderTransformOriginProperty, value);
        }

        /// <summary>
        /// Proportional by default. ArrangeCore rejects any value other than Proportional or
        /// Absolute.
        /// </summary>
        public static readonly DependencyProperty RenderTransformOriginUnitsProperty =
            FrameworkProperty.Register(
                nameof(RenderTransformOriginUnits),
                typeof(RenderTransformOriginUnits),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    RenderTransformOriginUnits.Proportional.GetBoxed(),
                    FrameworkPropertyMetadataOptions.AffectsArrange));

        public RenderTransformOriginUnits RenderTransformOriginUnits
        {
            get => (RenderTransformOriginUnits)(GetValue(RenderTransformOriginUnitsProperty).NotNull());
            set => SetValue(RenderTransformOriginUnitsProperty, value.GetBoxed());
        }

        /// <summary>
        /// Null until the first Measure call. Its presence doubles as the "has ever been measured"
        /// flag, and it holds the size that CallMeasureCore reuses when it re-runs measure.
        /// </summary>
        private SizeDouble? lastMeasureAvailableSize = null;
        /// <summary>
        /// Result of the last MeasureCore call. It stays 0x0 until the first measure completes.
        /// </summary>
        private SizeDouble desiredSize = SizeDouble.Zero;
        /// <summary>
        /// Starts false. Only CallMeasureCore sets it to true, and only InvalidateMeasure sets it
        /// back to false.
        /// </summary>
        private bool isMeasureValid;

        /// <summary>
        /// Raised by InvalidateMeasure from this element and bubbles up. A handler on any element
        /// it reaches can set Handled to stop this element from being enqueued with LayoutManager.
        /// </summary>
        internal static readonly RoutedEvent MeasureInvalidatedEvent =
            RoutedEvent.Register(
                "MeasureInvalidated",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(UIElement));

        protected internal bool HasEverBeenMeasured => this.lastMeasureAvailableSize != null;

        protected internal bool IsMeasureValid => this.isMeasureValid;

        public SizeDouble DesiredSize => this.desiredSize;

        /// <summary>
        /// Returns early only when the element is already invalid and has been measured at least
        /// once. Before the first Measure, every call raises the event and enqueues again. After a
        /// measure, the first call clears isMeasureValid and enqueues, and later calls return early
        /// until the next measure completes.
        /// </summary>
        public void InvalidateMeasure()
        {
            this.VerifyAccess();

            if (!this.isMeasureValid &&
                this.HasEverBeenMeasured)
            {
                // No-op. It is already marked as dirty.
                // And it has already been measured at least once.
                return;
            }

            this.isMeasureValid = false;

            var weInvalidated = new RoutedEventArgs(MeasureInvalidatedEvent, this);
            this.RaiseEvent(weInvalidated);
            if (!weInvalidated.Handled)
            {
                LayoutManager.EnqueueMeasure(this);
            }
        }

        /// <summary>
        /// The size is stored before MeasureCore runs, so it stays recorded even if MeasureCore
        /// throws.
        /// </summary>
        public void Measure(SizeDouble availableSize)
        {
            this.lastMeasureAvailableSize = availableSize;
            this.CallMeasureCore();
        }

        /// <summary>
        /// Re-runs measure with the last stored size, and throws if Measure has never been called.
        /// After MeasureCore returns, it stores the desired size, marks measure valid and calls
        /// InvalidateArrange, so every completed measure schedules an arrange. OnMeasured runs
        /// after the measure scope has been left.
        /// </summary>
        internal void CallMeasureCore()
        {
            this.VerifyAccess();

            if (!this.HasEverBeenMeasured)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }

            using (this.measureRegion.UseEnterScope())
            {
                // NotNull cannot fail here, because the guard above has already ensured a stored
                // size exists.
                var availableSize = this.lastMeasureAvailableSize.NotNull();
                var prevDesiredSize = this.desiredSize;
                var desiredSize = this.MeasureCore(availableSize);
                this.desiredSize = desiredSize;
                this.isMeasureValid = true;
                this.InvalidateArrange();
            }

            this.OnMeasured();
        }

        /// <summary>
        /// Hook that runs after each completed measure, outside measureRegion.
        /// </summary>
        protected virtual void OnMeasured()
        {
        }

        /// <summary>
        /// Scope object that wraps each MeasureCore call.
        /// </summary>
        private readonly ProtectedRegion measureRegion = new ProtectedRegion(
            "UIElement::Measure",
            ProtectedRegionOptions.ExclusiveHardFailFastAssert);

        /// <summary>
        /// Returns 0x0 whatever size is available. Subclasses override this to report the size they
        /// want.
        /// </summary>
        protected virtual SizeDouble MeasureCore(SizeDouble availableSize)
        {
            return new SizeDouble(0, 0);
        }

        /// <summary>
        /// True once ArrangeCore has run, and false again after InvalidateArrange.
        /// </summary>
        protected internal bool IsArrangeValid => this.isArrangeValid;

        protected internal bool HasEverBeenArranged => this.lastArrangeFinalRect != null;

        /// <summary>
        /// Null until the first Arrange call. It doubles as the "has ever been arranged" flag and
        /// holds the rectangle that CallArrangeCore reuses.
        /// </summary>
        private RectDouble? lastArrangeFinalRect = null;
        private bool isArrangeValid;

        /// <summary>
        /// A rectangle with any non-finite part is replaced by RectDouble.Zero. An infinite
        /// rectangle therefore arranges the element at the origin with zero size, instead of
        /// passing infinities to ArrangeCore.
        /// </summary>
        public void Arrange(RectDouble finalRect)
        {
            this.VerifyAccess();

            var fixedFinalRect = finalRect.IsFinite
                ? finalRect
                : RectDouble.Zero;

            this.lastArrangeFinalRect = fixedFinalRect;
            this.CallArrangeCore();
        }

        /// <summary>
        /// Mirrors CallMeasureCore. It re-runs ArrangeCore with the stored rectangle, throws if
        /// Arrange was never called, and runs OnArranged after the arrange scope has been left.
        /// </summary>
        internal void CallArrangeCore()
        {
            this.VerifyAccess();

            if (!this.HasEverBeenArranged)
            {
                throw new InvalidOperationException();
            }

            using (this.arrangeRegion.UseEnterScope())
            {
                var finalRect = this.lastArrangeFinalRect.NotNull();
                this.ArrangeCore(finalRect);
            }

            this.OnArranged();
        }

        protected virtual void OnArranged()
        {
        }

        /// <summary>
        /// Raised by InvalidateArrange and bubbles up. Setting Handled stops this element from
        /// being enqueued with LayoutManager.
        /// </summary>
        internal static readonly RoutedEvent ArrangeInvalidatedEvent =
            RoutedEvent.Register(
                "ArrangeInvalidated",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(UIElement));

        /// <summary>
        /// Scope object that wraps each ArrangeCore call.
        /// </summary>
        private readonly ProtectedRegion arrangeRegion = new ProtectedRegion(
            "UIElement::Arrange",
            ProtectedRegionOptions.ExclusiveHardFailFastAssert);

        /// <summary>
        /// Turns the final rectangle into the Visual's size, offset, clip and transform, then
        /// requests a render. isArrangeValid is set only here, so an override that skips base
        /// leaves IsArrangeValid false and leaves the Visual properties as they were.
        /// </summary>
        protected virtual void ArrangeCore(RectDouble finalRect)
        {
            // The previous size is captured before RenderSize is overwritten, so the comparison at
            // the end can tell whether OnRenderSizeChanged must run.
            var prevSize = this.renderSize;
            var curSize = finalRect.Size;

            this.RenderSize = curSize;

            var renderTransform = this.RenderTransform;

            // An identity transform is mapped to null so the transform step below takes its
            // identity branch and skips building a group.
            if (renderTransform.IsIdentity)
            {
                renderTransform = null;
            }

            this.VisualEdgeMode = this.EdgeMode;
            // The arranged position goes into VisualOffset. The clip and transform below therefore
            // work in local coordinates starting at (0,0).
            this.VisualOffset = new Vector2Double(finalRect.X, finalRect.Y);

            var clip = this.Clip;

            // When ClipToBounds is on, the bounds rectangle is combined with Clip in one of three
            // ways, depending on whether Clip is empty, infinite or finite.
            if (this.ClipToBounds)
            {
                // The bounds rectangle is local, with origin (0,0), because the position is
                // already carried by VisualOffset.
                var clipToBounds = new RectDouble(0, 0, finalRect.Width, finalRect.Height);

                if (clip.IsEmpty)
                {
                    // An empty Clip hides everything, so no bounds rectangle is needed.
                    this.VisualClip = Geometry.Empty;
                }
                else if (clip.IsInfinite)
                {
                    // An infinite Clip reduces to the bounds rectangle. A RectangleGeometry that
                    // carries the marker was created here earlier, so it is updated in place
                    // rather than replaced.
                    if (this.VisualClip is RectangleGeometry rectGeometry &&
                        visualClipCachedTag == GetInternalTag(rectGeometry))
                    {
                        rectGeometry.Rect = clipToBounds;
                    }
                    else
                    {
                        rectGeometry = new RectangleGeometry(clipToBounds);
                        SetInternalTag(rectGeometry, visualClipCachedTag);
                        this.VisualClip = rectGeometry;
                    }
                }
                else
                {
                    // A finite Clip is intersected with the bounds. For example, bounds of 100x50
                    // with a clip rectangle at (80,0,40,40) leave the region (80,0,20,40). The
                    // cast of Geometry1 holds because the only tagged CombinedGeometry is built
                    // below with a RectangleGeometry as its first operand.
                    if (this.VisualClip is CombinedGeometry cg &&
                        visualClipCachedTag == GetInternalTag(cg))
                    {
                        ((RectangleGeometry)cg.Geometry1).Rect = clipToBounds;
                        cg.Geometry2 = clip;
                    }
                    else
                    {
                        var clipToBoundsGeometry = new RectangleGeometry(clipToBounds);
                        var combinedGeometry = new CombinedGeometry(
                            GeometryCombineMode.Intersect,
                            clipToBoundsGeometry,
                            clip);
                        SetInternalTag(combinedGeometry, visualClipCachedTag);
                        this.VisualClip = combinedGeometry;
                    }
                }
            }
            else
            {
                // Without ClipToBounds, the caller's Clip object becomes VisualClip as it is. This
                // is why the marker checks above are needed: without them, a later arrange could
                // mutate a caller-owned RectangleGeometry.
                this.VisualClip = clip;
            }

            // RenderTransform = RT
            // RenderTransformOrigin = RTO
            // Desired RenderTransform with RenderTransformOrigin factored in = DRT
            // Offset = O
            //
            // DRT = Translate(-RTO) * RT * Translate(RTO) * Translate(O)
            //
            if (renderTransform is null ||
                renderTransform.IsIdentity)
            {
                // With no transform, VisualTransform is identity, and any group cached earlier is
                // dropped.
                this.VisualTransform = Transform.Identity;
            }
            else
            {
                var origin = this.RenderTransformOrigin;

                // With a zero origin the surrounding translations would be zero, so the caller's
                // transform is used directly. The marker check at the reuse step keeps later
                // arranges from mutating that object.
                if (origin.IsZero)
                {
                    this.VisualTransform = renderTransform;
                }
                else
                {
                    var originUnits = this.RenderTransformOriginUnits;

                    double ox;
                    double oy;

                    // For example, Proportional (0.5,0.5) on a 200x100 rectangle gives ox=100 and
                    // oy=50. Absolute (10,20) gives 10 and 20 whatever the size.
                    switch (originUnits)
                    {
                        case RenderTransformOriginUnits.Proportional:
                            ox = finalRect.Width * origin.X;
                            oy = finalRect.Height * origin.Y;
                            break;

                        case RenderTransformOriginUnits.Absolute:
                            ox = origin.X;
                            oy = origin.Y;
                            break;

                        default:
                            // Any enum value other than the two handled above ends the arrange
                            // with an exception.
                            throw ExceptionUtil.InvalidEnumArgumentException<RenderTransformOriginUnits>(
                                originUnits,
                                "this.RenderTransformOriginUnits");
                    }

                    // A group carrying the marker always holds three children: a leading
                    // translate, the render transform, and a trailing translate, because the else
                    // branch below is the only place such a group is built. Its translations are
                    // updated in place.
                    if (this.VisualTransform is TransformGroup tg &&
                        visualTransformGroupTag == GetInternalTag(tg))
                    {
                        var preTT = (TranslateTransform)tg.Children[0];
                        preTT.X = -ox;
                        preTT.Y = -oy;

                        // The middle child is replaced only when a different transform object is
                        // assigned, which avoids a collection change on every arrange.
                        if (renderTransform != tg.Children[1])
                        {
                            tg.Children[1] = renderTransform;
                        }

                        var postTT = (TranslateTransform)tg.Children[2];
                        postTT.X = ox;
                        postTT.Y = oy;
                    }
                    else
                    {
                        // The group translates by minus the origin, applies RenderTransform, then
                        // translates back, so the transform acts about the origin. For example, a
                        // scale of 2 about (100,50) maps (150,50) to (50,0), then to (100,0), then
                        // to (200,50).
                        tg = new TransformGroup();
                        SetInternalTag(tg, visualTransformGroupTag);

                        tg.Children.Add(new TranslateTransform(-ox, -oy));
                        tg.Children.Add(renderTransform);
                        tg.Children.Add(new TranslateTransform(ox, oy));

                        this.VisualTransform = tg;
                    }
                }
            }

            // Render is requested only after every Visual property has been updated, so the render
            // sees a consistent state.
            this.InvalidateRender();

            // Arrange is marked valid before the size hook runs. If an override of
            // OnRenderSizeChanged calls InvalidateArrange, the element is therefore marked dirty
            // and enqueued again instead of hitting the early return.
            this.isArrangeValid = true;

            // The hook runs only when the arranged size actually differs from the previous one.
            if (prevSize != curSize)
            {
                this.OnRenderSizeChanged(prevSize, curSize);
            }
        }

        /// <summary>
        /// Same pattern as InvalidateMeasure. It is a no-op only when arrange is already invalid
        /// and the element has been arranged once; otherwise it raises ArrangeInvalidatedEvent and
        /// enqueues unless the event is handled.
        /// </summary>
        public void InvalidateArrange()
        {
            this.VerifyAccess();

            if (!this.isArrangeValid &&
                this.HasEverBeenArranged)
            {
                // No-op. It is already marked as dirty.
                // And it has already been arranged at least once.
                return;
            }

            this.isArrangeValid = false;

            var weInvalidated = new RoutedEventArgs(ArrangeInvalidatedEvent, this);
            this.RaiseEvent(weInvalidated);
            if (!weInvalidated.Handled)
            {
                LayoutManager.EnqueueArrange(this);
            }
        }

        public SizeDouble RenderSize
        {
            get
            {
                this.VerifyAccess();
                return this.renderSize;
            }

            // Private, so only ArrangeCore changes the size. Assigning the same value leaves the
            // field untouched.
            private set
            {
                this.VerifyAccess();

                if (value != this.renderSize)
                {
                    this.renderSize = value;
                }
            }
        }

        private SizeDouble renderSize = SizeDouble.Zero;

        /// <summary>
        /// The base implementation re-coerces IsVisible, because a zero-area size hides the element
        /// when ClipToBounds is on. An override that skips base leaves IsVisible out of date after
        /// a resize.
        /// </summary>
        protected virtual void OnRenderSizeChanged(SizeDouble oldValue, SizeDouble newValue)
        {
            // IsVisible depends on RenderSize, so we must re-determine it
            this.CoerceValue(IsVisibleProperty);
        }

        /// <summary>
        /// Inherited down the tree and coerced like IsEnabled, so an element whose UI parent is not
        /// hit-test visible reads false.
        /// </summary>
        public static readonly DependencyProperty IsHitTestVisibleProperty =
            FrameworkProperty.Register(
                nameof(IsHitTestVisible),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(true),
                    FrameworkPropertyMetadataOptions.Inherits |
                        FrameworkPropertyMetadataOptions.AffectsHitTest,
                    (s, e) => ((UIElement)s).IsHitTestVisiblePropertyChanged(e),
                    null,
                    (dO, bV) => ((UIElement)dO).CoerceIsHitTestVisibleProperty(bV)));

        public bool IsHitTestVisible
        {
            get => (bool)(GetValue(IsHitTestVisibleProperty).NotNull());
            set => SetValue(IsHitTestVisibleProperty, value.GetBoxed());
        }

        private void IsHitTestVisiblePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Since IsVisible depends on IsHitTestVisible, it must be re-determined
            this.CoerceValue(IsVisibleProperty);
        }

        /// <summary>
        /// Can only turn true into false. A true value becomes false when the UI parent is not
        /// hit-test visible, and is kept as it is when there is no UI parent.
        /// </summary>
        private object CoerceIsHitTestVisibleProperty(object baseValue)
        {
            var be = (bool)baseValue;
            if (!be)
            {
                return baseValue;
            }

            var uiParent = this.GetUIParent();
            if (uiParent is null)
            {
                return baseValue;
            }

            if (!uiParent.IsHitTestVisible)
            {
                return BooleanUtil.GetBoxed(false);
            }

            return baseValue;
        }

        /// <summary>
        /// A false value rejects the point before Visual's own test runs.
        /// </summary>
        protected internal override bool HitTestLocal(Point2Double visualPt)
        {
            // When IsHitTestVisible is false:
            //  1) We cannot be hit here ourselves
            //  2) Our subtree as computed by IsHitTestVisible coercion (via IsVisible)
            // will not be hit here either
            if (!this.IsHitTestVisible)
            {
                return false;
            }

            return base.HitTestLocal(visualPt);
        }

        /// <summary>
        /// The default is an infinite clip. The change callback re-coerces IsVisible, because an
        /// empty clip hides the element.
        /// </summary>
        public static readonly DependencyProperty ClipProperty =
            FrameworkProperty.Register(
                nameof(Clip),
                typeof(Geometry),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    Geometry.Infinite,
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    (s, e) => ((UIElement)s).CoerceValue(IsVisibleProperty),
                    null,
                    Geometry.CoerceGeometryPropertyInfiniteCallback));

        public Geometry Clip
        {
            get => (Geometry)(GetValue(ClipProperty).NotNull());
            set => SetValue(ClipProperty, (value.NotNull(nameof(value))));
        }

        /// <summary>
        /// True by default, so an element is clipped to its arranged bounds unless this is turned
        /// off.
        /// </summary>
        public static readonly DependencyProperty ClipToBoundsProperty =
            FrameworkProperty.Register(
                nameof(ClipToBounds),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(true),
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    (s, e) => ((UIElement)s).ClipToBoundsPropertyChanged(e)));

        public bool ClipToBounds
        {
            get => (bool)(GetValue(ClipToBoundsProperty).NotNull());
            set => SetValue(ClipToBoundsProperty, value.GetBoxed());
        }

        private void ClipToBoundsPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsVisible depends on ClipToBounds, so we must re-determine it
            this.CoerceValue(IsVisibleProperty);
        }

        /// <summary>
        /// The validator only requires a finite value. Values outside 0..1 are not rejected here,
        /// and anything at or below double.Epsilon makes IsVisible false.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty =
            FrameworkProperty.Register(
                nameof(Opacity),
                typeof(double),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    1.0.GetBoxed(),
                    (s, e) => ((UIElement)s).OpacityPropertyChanged(e)),
                ValidateValueCallbacks.DoubleIsFinite);

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty).NotNull();
            set => SetValue(OpacityProperty, value.GetBoxed());
        }

        /// <summary>
        /// Pushes the new value into VisualOpacity first, then re-coerces IsVisible.
        /// </summary>
        private void OpacityPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateVisualOpacity();

            // IsVisible depends on Opacity, so we must re-determine it
            this.CoerceValue(IsVisibleProperty);
        }

        /// <summary>
        /// Defaults to Visible. Any other value makes IsVisible false, and Hidden also zeroes
        /// VisualOpacity.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            FrameworkProperty.Register(
                nameof(Visibility),
                typeof(Visibility),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    Visibility.Visible.GetBoxed(),
                    (s, e) => ((UIElement)s).VisibilityPropertyChanged(e)));

        public Visibility Visibility
        {
            get => (Visibility)(GetValue(VisibilityProperty).NotNull());
            set => SetValue(VisibilityProperty, value.GetBoxed());
        }

        private void VisibilityPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateVisualOpacity();

            // IsVisible depends on Visibility, so we must re-determine it
            this.CoerceValue(IsVisibleProperty);
        }

        /// <summary>
        /// Hidden forces VisualOpacity to 0 and leaves Opacity untouched. For example, Opacity 0.7
        /// while Hidden gives 0, and switching back to Visible restores 0.7. Any other Visibility
        /// value passes Opacity straight through.
        /// </summary>
        private void UpdateVisualOpacity()
        {
            if (Visibility == Visibility.Hidden)
            {
                this.VisualOpacity = 0;
            }
            else
            {
                var opacity = this.Opacity;
                this.VisualOpacity = opacity;
            }
        }

        /// <summary>
        /// Created on the first AddHandler call and reset to null when the last handler is removed.
        /// Each event maps to a single delegate, which becomes multicast once several handlers are
        /// added.
        /// </summary>
        private Dictionary<RoutedEvent, Delegate>? routedEventHandlers;

        /// <summary>
        /// These fields alias the keyboard, focus and pointer event identities, so UIElement.X and
        /// the defining class refer to the same RoutedEvent instance.
        /// </summary>
        public static readonly RoutedEvent PreviewLostKeyboardFocusEvent = KeyboardEvents.PreviewLostKeyboardFocusEvent;
        public static readonly RoutedEvent LostKeyboardFocusEvent = KeyboardEvents.LostKeyboardFocusEvent;
        public static readonly RoutedEvent PreviewGotKeyboardFocusEvent = KeyboardEvents.PreviewGotKeyboardFocusEvent;
        public static readonly RoutedEvent GotKeyboardFocusEvent = KeyboardEvents.GotKeyboardFocusEvent;
        public static readonly RoutedEvent PreviewKeyDownEvent = KeyboardEvents.PreviewKeyDownEvent;
        public static readonly RoutedEvent KeyDownEvent = KeyboardEvents.KeyDownEvent;
        public static readonly RoutedEvent PreviewKeyUpEvent = KeyboardEvents.PreviewKeyUpEvent;
        public static readonly RoutedEvent KeyUpEvent = KeyboardEvents.KeyUpEvent;
        public static readonly RoutedEvent GotFocusEvent = FocusManager.GotFocusEvent;
        public static readonly RoutedEvent LostFocusEvent = FocusManager.LostFocusEvent;
        public static readonly RoutedEvent PointerEnteredEvent = PointerEvents.PointerEnteredEvent;
        public static readonly RoutedEvent PointerMovedEvent = PointerEvents.PointerMovedEvent;
        public static readonly RoutedEvent PreviewPointerMovedEvent = PointerEvents.PreviewPointerMovedEvent;
        public static readonly RoutedEvent PointerPressedEvent = PointerEvents.PointerPressedEvent;
        public static readonly RoutedEvent PreviewPointerPressedEvent = PointerEvents.PreviewPointerPressedEvent;
        public static readonly RoutedEvent PointerReleasedEvent = PointerEvents.PointerReleasedEvent;
        public static readonly RoutedEvent PreviewPointerReleasedEvent = PointerEvents.PreviewPointerReleasedEvent;
        public static readonly RoutedEvent PointerExitedEvent = PointerEvents.PointerExitedEvent;
        public static readonly RoutedEvent GotPointerCaptureEvent = PointerEvents.GotPointerCaptureEvent;
        public static readonly RoutedEvent LostPointerCaptureEvent = PointerEvents.LostPointerCaptureEvent;
        public static readonly RoutedEvent QueryCursorEvent = PointerEvents.QueryCursorEvent;

        /// <summary>
        /// Registers class handlers once for the type. Each handler casts the sender and forwards
        /// to the matching On* method. The handlers passed the extra true argument are the *Always
        /// methods, which keep IsPointerDirectlyOver, IsPointerCaptured, IsKeyboardFocused and the
        /// subtree counters up to date. Enter and exit bookkeeping listens to the
        /// PointerEnteredBubble and PointerExitedBubble events, while the virtual hooks receive the
        /// plain PointerEntered and PointerExited events.
        /// </summary>
        static UIElement()
        {
            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerEnteredBubbleEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnPointerEnteredBubbleAlways(e)), true);

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerEnteredEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnPointerEntered(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PreviewPointerPressedEvent, new PointerButtonEventHandler(
                (object s, PointerButtonEventArgs e) => ((UIElement)s).OnPreviewPointerPressed(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerPressedEvent, new PointerButtonEventHandler(
                (object s, PointerButtonEventArgs e) => ((UIElement)s).OnPointerPressed(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PreviewPointerMovedEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnPreviewPointerMoved(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerMovedEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnPointerMoved(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PreviewPointerReleasedEvent, new PointerButtonEventHandler(
                (object s, PointerButtonEventArgs e) => ((UIElement)s).OnPreviewPointerReleased(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerReleasedEvent, new PointerButtonEventHandler(
                (object s, PointerButtonEventArgs e) => ((UIElement)s).OnPointerReleased(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerExitedBubbleEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnPointerExitedBubbleAlways(e)), true);

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.PointerExitedEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnPointerExited(e)));

            // For capture and focus events, the bookkeeping handler is registered ahead of the
            // virtual hook for the same event.
            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.GotPointerCaptureEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnGotPointerCaptureAlways(e)), true);
            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.GotPointerCaptureEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnGotPointerCapture(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.LostPointerCaptureEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnLostPointerCaptureAlways(e)), true);
            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.LostPointerCaptureEvent, new PointerEventHandler(
                (object s, PointerEventArgs e) => ((UIElement)s).OnLostPointerCapture(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), PointerEvents.QueryCursorEvent, new QueryCursorEventHandler(
                (object s, QueryCursorEventArgs e) => ((UIElement)s).OnQueryCursor(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnPreviewLostKeyboardFocusAlways(e)), true);
            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnPreviewLostKeyboardFocus(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.PreviewGotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnPreviewGotKeyboardFocusAlways(e)), true);
            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.PreviewGotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnPreviewGotKeyboardFocus(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnLostKeyboardFocusAlways(e)), true);
            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnLostKeyboardFocus(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnGotKeyboardFocusAlways(e)), true);
            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(
                (object s, KeyboardFocusChangedEventArgs e) => ((UIElement)s).OnGotKeyboardFocus(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.PreviewKeyDownEvent, new KeyEventHandler(
                (object s, KeyEventArgs e) => ((UIElement)s).OnPreviewKeyDown(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.KeyDownEvent, new KeyEventHandler(
                (object s, KeyEventArgs e) => ((UIElement)s).OnKeyDown(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.PreviewKeyUpEvent, new KeyEventHandler(
                (object s, KeyEventArgs e) => ((UIElement)s).OnPreviewKeyUp(e)));

            EventManager.RegisterClassHandler(
                typeof(UIElement), KeyboardEvents.KeyUpEvent, new KeyEventHandler(
                (object s, KeyEventArgs e) => ((UIElement)s).OnKeyUp(e)));
        }

        /// <summary>
        /// The handler's type must equal HandlerType exactly, so a delegate of another type is
        /// rejected even if its signature matches. Adding the same handler twice makes it run
        /// twice, because Delegate.Combine keeps duplicates.
        /// </summary>
        public void AddHandler(RoutedEvent routedEvent, Delegate handler)
        {
            this.VerifyAccess();
            Validate.Begin()
                .IsNotNull(routedEvent, nameof(routedEvent))
                .IsNotNull(handler, nameof(handler))
                .Check();

            if (handler.GetType() != routedEvent.HandlerType)
            {
                var message = $"{nameof(handler)} is not the correct type " +
                    $"({nameof(routedEvent)}.HandlerType='{routedEvent.HandlerType.FullName}', " +
                    $"{nameof(handler)}.GetType()='{handler.GetType().FullName})";
                throw new ArgumentException(message);
            }

            if (this.routedEventHandlers == null)
            {
                this.routedEventHandlers = new Dictionary<RoutedEvent, Delegate>();
            }

            // The first handler for an event is stored as it is. Later handlers are combined into
            // a multicast delegate that runs them in the order they were added.
            if (!this.routedEventHandlers.TryGetValue(routedEvent, out var currentDelegate))
            {
                this.routedEventHandlers.Add(routedEvent, handler);
            }
            else
            {
                var newDelegate = Delegate.Combine(currentDelegate, handler);
                this.routedEventHandlers[routedEvent] = newDelegate;
            }
        }

        /// <summary>
        /// Performs the same checks as AddHandler. Delegate.Remove removes the last occurrence of
        /// the handler. Removing a handler that was never added, or removing from an element with
        /// no table, changes nothing and does not throw.
        /// </summary>
        public void RemoveHandler(RoutedEvent routedEvent, Delegate handler)
        {
            Validate.Begin()
                .IsNotNull(routedEvent, nameof(routedEvent))
                .IsNotNull(handler, nameof(handler))
                .Check();

            this.VerifyAccess();

            if (handler.GetType() != routedEvent.HandlerType)
            {
                var message = $"{nameof(handler)} is not the correct type " +
                    $"({nameof(routedEvent)}.HandlerType='{routedEvent.HandlerType.FullName}', " +
                    $"{nameof(handler)}.GetType()='{handler.GetType().FullName})";
                throw new ArgumentException(message);
            }

            if (this.routedEventHandlers != null &&
                this.routedEventHandlers.TryGetValue(routedEvent, out var currentDelegate))
            {
                var newDelegate = Delegate.Remove(currentDelegate, handler);
                // Delegate.Remove returns null once the list is empty. The entry is then dropped,
                // and the table itself is released when no events remain.
                if (newDelegate is null)
                {
                    this.routedEventHandlers.Remove(routedEvent);

                    if (!this.routedEventHandlers.Any())
                    {
                        this.routedEventHandlers = null;
                    }
                }
                else
                {
                    this.routedEventHandlers[routedEvent] = newDelegate;
                }
            }
        }

        /// <summary>
        /// Instance handlers run only when the event arrives unhandled, and base.OnEvent runs
        /// afterwards in every case. Inside a multicast list, DynamicInvoke calls every handler
        /// even if an earlier one sets Handled.
        /// </summary>
        protected sealed override void OnEvent(RoutedEventArgs e)
        {
            this.VerifyAccess();

            if (!e.Handled &&
                this.routedEventHandlers != null &&
                this.routedEventHandlers.TryGetValue(e.RoutedEvent, out var del))
            {
                // The stack records events currently being dispatched to this element. The pop
                // sits in the finally block, so nested events raised from inside handlers stack up
                // correctly and each entry is removed even when a handler throws.
                if (this.activeEvents is null)
                {
                    this.activeEvents = new Stack<RoutedEventArgs>(1);
                }

                this.activeEvents.Push(e);

                try
                {
                    // Handlers are called with this element as the sender and e as the arguments.
                    // DynamicInvoke wraps any exception a handler throws in a
                    // TargetInvocationException.
                    var args = CacheHelpers.GetTwoObjectArray(this, e);
                    del.DynamicInvoke(args);
                    CacheHelpers.ReturnTwoObjectArray(args);
                }
                finally
                {
                    this.activeEvents.Pop();
                }
            }

            base.OnEvent(e);
        }

        private Stack<RoutedEventArgs>? activeEvents;

        /// <summary>
        /// Returns a snapshot with the most recently pushed event first, following Stack.ToArray
        /// order. It returns an empty array if no event has ever been dispatched to instance
        /// handlers here.
        /// </summary>
        protected internal RoutedEventArgs[] GetActiveEvents()
        {
            this.VerifyAccess();

            if (this.activeEvents is null)
            {
                return Array.Empty<RoutedEventArgs>();
            }

            return this.activeEvents.ToArray();
        }

        /// <summary>
        /// Returns false when the element has no presentation source and therefore no pointer
        /// device. Otherwise it returns whatever the device's Capture call reports.
        /// </summary>
        public bool CapturePointer()
        {
            this.VerifyAccess();
            var pointerDevice = GetPointerDevice();

            if (pointerDevice is null)
            {
                return false;
            }

            return pointerDevice.Capture(this);
        }

        /// <summary>
        /// Releases capture only while this element holds it, so a call here cannot take capture
        /// away from another element.
        /// </summary>
        public void ReleasePointerCapture()
        {
            this.VerifyAccess();
            var pointerDevice = this.GetPointerDevice();

            if (pointerDevice is null)
            {
                return;
            }

            if (pointerDevice.Captured == this)
            {
                pointerDevice.Capture(null);
            }
        }

        /// <summary>
        /// Returns null when the element is not hosted in a presentation source. The capture,
        /// release and cursor methods all treat that case as a no-op.
        /// </summary>
        protected PointerDevice? GetPointerDevice()
        {
            this.VerifyAccess();

            var presentationSource = PresentationSource.FromVisual(this);
            if (presentationSource is null)
            {
                return null;
            }

            return presentationSource.PrimaryPointerDevice;
        }

        protected KeyboardDevice? GetKeyboardDevice()
        {
            this.VerifyAccess();

            var presentationSource = PresentationSource.FromVisual(this);
            if (presentationSource is null)
            {
                return null;
            }

            return presentationSource.PrimaryKeyboardDevice;
        }

        /// <summary>
        /// Returns true only when the keyboard device actually focused this element. Otherwise, if
        /// the element is focusable and its focus scope has no remembered focused element, it
        /// records this element as the scope's focused element but still returns false.
        /// </summary>
        public bool Focus()
        {
            this.VerifyAccess();

            var keyboardDevice = this.GetKeyboardDevice();

            if (keyboardDevice != null)
            {
                if (keyboardDevice.Focus(this) == this)
                {
                    return true;
                }
            }

            if (FocusManager.IsFocusable(this))
            {
                var scopeElement = FocusManager.GetFocusScope(this);
                if (scopeElement != null &&
                    FocusManager.GetFocusedElement(scopeElement) == null)
                {
                    FocusManager.SetFocusedElement(scopeElement, this);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Set only by the capture bookkeeping handlers, when this element is the source of a got
        /// or lost capture event.
        /// </summary>
        private static readonly DependencyPropertyKey IsPointerCapturedPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsPointerCaptured),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false)));

        public static readonly DependencyProperty IsPointerCapturedProperty =
            IsPointerCapturedPropertyKey.DependencyProperty;

        public bool IsPointerCaptured
        {
            get => (bool)(GetValue(IsPointerCapturedProperty).NotNull());
            private set => SetValue(IsPointerCapturedPropertyKey, value);
        }

#pragma warning disable S3459 // Unassigned members should be removed
        /// <summary>
        /// Counts got-capture events minus lost-capture events that reach this element, whether
        /// they come from itself or another source. IsPointerCaptureWithin coerces to whether this
        /// count is above zero.
        /// </summary>
        private int subTreePointerCaptureCount;
#pragma warning restore S3459 // Unassigned members should be removed

        private static readonly DependencyPropertyKey IsPointerCaptureWithinPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsPointerCaptureWithin),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).IsPointerCaptureWithinPropertyChanged(e),
                    null,
                    (dO, bV) => ((UIElement)dO).CoerceIsPointerCaptureWithinProperty(bV)));

        public static readonly DependencyProperty IsPointerCaptureWithinProperty =
            IsPointerCaptureWithinPropertyKey.DependencyProperty;

        public bool IsPointerCaptureWithin
        {
            get => (bool)(GetValue(IsPointerCaptureWithinProperty).NotNull());
        }

        private void IsPointerCaptureWithinPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            this.OnIsPointerCaptureWithinChanged(e);
        }

        protected virtual void OnIsPointerCaptureWithinChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Ignores the base value and computes the result from the counter, so the flag is
        /// refreshed by CoerceValue calls rather than by setting it.
        /// </summary>
        private object CoerceIsPointerCaptureWithinProperty(object baseValue)
        {
            return BooleanUtil.GetBoxed(this.subTreePointerCaptureCount > 0);
        }

        private static readonly DependencyPropertyKey IsPointerOverPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsPointerOver),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).IsPointerOverPropertyChanged(e),
                    null,
                    (dO, bV) => ((UIElement)dO).CoerceIsPointerOverProperty(bV)));

        public static readonly DependencyProperty IsPointerOverProperty =
            IsPointerOverPropertyKey.DependencyProperty;

        public bool IsPointerOver
        {
            get => (bool)(GetValue(IsPointerOverProperty).NotNull());
        }

        protected virtual void OnIsPointerOverChanged(bool oldValue, bool newValue)
        {
        }

        private void IsPointerOverPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            this.OnIsPointerOverChanged(oldValue, newValue);
        }

#pragma warning disable S3459 // Unassigned members should be removed
        /// <summary>
        /// Counts entered events minus exited events that reach this element. For example, entering
        /// this element gives 1. If a child's enter reaches here too, the count becomes 2. The
        /// child's exit brings it back to 1, so IsPointerOver stays true until this element's own
        /// exit brings it to 0.
        /// </summary>
        private int subTreePointerEnteredCount;
#pragma warning restore S3459 // Unassigned members should be removed

        private object CoerceIsPointerOverProperty(object baseValue)
        {
            return BooleanUtil.GetBoxed(this.subTreePointerEnteredCount > 0);
        }
        /// <summary>
        /// Set only when this element itself is the source of an enter or exit event, unlike
        /// IsPointerOver, which also counts events from other sources.
        /// </summary>
        private static readonly DependencyPropertyKey IsPointerDirectlyOverPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsPointerDirectlyOver),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).IsPointerDirectlyOverPropertyChanged(e)));

        public static readonly DependencyProperty IsPointerDirectlyOverProperty =
            IsPointerDirectlyOverPropertyKey.DependencyProperty;

        public bool IsPointerDirectlyOver
        {
            get => (bool)(GetValue(IsPointerDirectlyOverProperty).NotNull());
            private set => SetValue(IsPointerDirectlyOverPropertyKey, BooleanUtil.GetBoxed(value));
        }

        protected virtual void OnIsPointerDirectlyOverChanged(bool oldValue, bool newValue)
        {
        }

        private void IsPointerDirectlyOverPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            this.OnIsPointerDirectlyOverChanged(oldValue, newValue);
        }

        /// <summary>
        /// False by default. A change raises the internal FocusableChanged event.
        /// </summary>
        public static readonly DependencyProperty FocusableProperty =
            FrameworkProperty.Register(
                nameof(Focusable),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).FocusablePropertyChanged(e)));

        public bool Focusable
        {
            get => (bool)(GetValue(FocusableProperty).NotNull());
            set => SetValue(FocusableProperty, value.GetBoxed());
        }

        internal event DependencyPropertyChangedEventHandler? FocusableChanged;

        private void FocusablePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            this.FocusableChanged?.Raise(this, e);
        }

        /// <summary>
        /// The key is internal, not private. This class never sets IsFocused itself, and code
        /// elsewhere in the assembly can set it through the key.
        /// </summary>
        internal static readonly DependencyPropertyKey IsFocusedPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsFocused),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).IsFocusedPropertyChanged(e)));

        public static readonly DependencyProperty IsFocusedProperty =
            IsFocusedPropertyKey.DependencyProperty;

        public bool IsFocused
        {
            get => (bool)(GetValue(IsFocusedProperty).NotNull());
        }

        /// <summary>
        /// Turns each change into a call to OnGotFocus or OnLostFocus with new arguments. The base
        /// versions of those hooks raise the routed event, so an override that skips base
        /// suppresses GotFocus or LostFocus.
        /// </summary>
        private void IsFocusedPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var newValue = (bool)e.NewValue;
            if (newValue)
            {
                this.OnGotFocus(new RoutedEventArgs(UIElement.GotFocusEvent, this));
            }
            else
            {
                this.OnLostFocus(new RoutedEventArgs(LostFocusEvent, this));
            }
        }

        private static readonly DependencyPropertyKey IsKeyboardFocusedPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsKeyboardFocused),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).IsKeyboardFocusedPropertyChanged(e)));

        public static readonly DependencyProperty IsKeyboardFocusedProperty =
            IsKeyboardFocusedPropertyKey.DependencyProperty;

        public bool IsKeyboardFocused
        {
            get => (bool)(GetValue(IsKeyboardFocusedProperty).NotNull());
            private set => SetValue(IsKeyboardFocusedPropertyKey, (value));
        }

        protected virtual void OnIsKeyboardFocusedChanged(bool oldValue, bool newValue)
        {
        }

        private void IsKeyboardFocusedPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            this.OnIsKeyboardFocusedChanged(oldValue, newValue);
        }

#pragma warning disable S3459 // Unassigned members should be removed
        /// <summary>
        /// Counts got-keyboard-focus events minus lost-keyboard-focus events that reach this
        /// element. IsKeyboardFocusedWithin coerces to whether this count is above zero.
        /// </summary>
        private int subTreeIsKeyboardFocusedCount;
#pragma warning restore S3459 // Unassigned members should be removed

        private static readonly DependencyPropertyKey IsKeyboardFocusedWithinPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsKeyboardFocusedWithin),
                typeof(bool),
                typeof(UIElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((UIElement)s).IsKeyboardFocusedWithinPropertyChanged(e),
                    null,
                    (dO, bV) => ((UIElement)dO).CoerceIsKeyboardFocusedWithinProperty(bV)));

        public static readonly DependencyProperty IsKeyboardFocusedWithinProperty =
            IsKeyboardFocusedWithinPropertyKey.DependencyProperty;

        public bool IsKeyboardFocusedWithin
        {
            get => (bool)(GetValue(IsKeyboardFocusedWithinProperty).NotNull());
        }

        protected virtual void OnIsKeyboardFocusedWithinChanged(bool oldValue, bool newValue)
        {
        }

        private void IsKeyboardFocusedWithinPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            this.OnIsKeyboardFocusedWithinChanged(oldValue, newValue);
        }

        private object CoerceIsKeyboardFocusedWithinProperty(object baseValue)
        {
            return BooleanUtil.GetBoxed(this.subTreeIsKeyboardFocusedCount > 0);
        }

        /// <summary>
        /// Protected, unlike the other bookkeeping handlers. It marks the element directly over the
        /// pointer only when it is the source, but counts every enter that reaches it before
        /// re-coercing IsPointerOver.
        /// </summary>
        protected void OnPointerEnteredBubbleAlways(PointerEventArgs e)
        {
            if (e.Source == this)
            {
                this.IsPointerDirectlyOver = true;
            }

            ++this.subTreePointerEnteredCount;
            this.CoerceValue(IsPointerOverProperty);
        }

        protected virtual void OnPointerEntered(PointerEventArgs e)
        {
        }

        protected virtual void OnPreviewPointerMoved(PointerEventArgs e)
        {
        }

        protected virtual void OnPointerMoved(PointerEventArgs e)
        {
        }

        protected virtual void OnPreviewPointerPressed(PointerButtonEventArgs e)
        {
        }

        protected virtual void OnPointerPressed(PointerButtonEventArgs e)
        {
        }

        protected virtual void OnPreviewPointerReleased(PointerButtonEventArgs e)
        {
        }

        protected virtual void OnPointerReleased(PointerButtonEventArgs e)
        {
        }

        /// <summary>
        /// The exact reverse of the entered handler. The counter goes down for every exit that
        /// reaches this element.
        /// </summary>
        private void OnPointerExitedBubbleAlways(PointerEventArgs e)
        {
            if (e.Source == this)
            {
                this.IsPointerDirectlyOver = false;
            }

            --this.subTreePointerEnteredCount;
            this.CoerceValue(IsPointerOverProperty);
        }

        protected virtual void OnPointerExited(PointerEventArgs e)
        {
        }

        /// <summary>
        /// Marks this element as captured only when it is the source, while every capture event
        /// that reaches it raises the subtree count.
        /// </summary>
        private void OnGotPointerCaptureAlways(PointerEventArgs e)
        {
            if (e.Source == this)
            {
                this.IsPointerCaptured = true;
            }

            ++this.subTreePointerCaptureCount;
            this.CoerceValue(IsPointerCaptureWithinProperty);
        }

        protected virtual void OnGotPointerCapture(PointerEventArgs e)
        {
        }

        /// <summary>
        /// Clears IsPointerCaptured when this element is the source and lowers the subtree count
        /// for every lost-capture event that reaches it.
        /// </summary>
        private void OnLostPointerCaptureAlways(PointerEventArgs e)
        {
            if (e.Source == this)
            {
                this.IsPointerCaptured = false;
            }

            --this.subTreePointerCaptureCount;
            this.CoerceValue(IsPointerCaptureWithinProperty);
        }

        protected virtual void OnLostPointerCapture(PointerEventArgs e)
        {
        }

        /// <summary>
        /// Stores handlers in the per-instance table, so OnEvent invokes them with this element as
        /// the sender.
        /// </summary>
        public event QueryCursorEventHandler QueryCursor
        {
            add => this.AddHandler(QueryCursorEvent, value);
            remove => this.RemoveHandler(QueryCursorEvent, value);
        }

        protected virtual void OnQueryCursor(QueryCursorEventArgs e)
        {
        }

        /// <summary>
        /// Asks the pointer device to refresh the cursor. It does nothing when the element is not
        /// hosted.
        /// </summary>
        protected void UpdateCursor()
        {
            this.GetPointerDevice()?.UpdateCursor();
        }

        private void OnPreviewLostKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Acts only when this element is itself losing focus and is a focus scope. If the scope
        /// remembers another focusable element, focus is moved there. The event is marked handled
        /// when keyboard focus landed on that element or at least changed from what it was before
        /// the call.
        /// </summary>
        protected virtual void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (e.Source != this)
            {
                return;
            }

            var thisIsScope = FocusManager.GetIsFocusScope(this);
            if (!thisIsScope)
            {
                return;
            }

            var kd = this.GetKeyboardDevice();
            var focused = FocusManager.GetFocusedElement(this);
            if (kd is not null && focused is not null && focused != this)
            {
                var id = FocusManager.IsFocusable(focused);
                if (id)
                {
                    var ofd = kd.FocusedElement;

                    focused.Focus();

                    // The second test also catches the case where Focus moved keyboard focus
                    // somewhere other than the remembered element.
                    if (kd.FocusedElement == focused ||
                        kd.FocusedElement != ofd)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        private void OnPreviewGotKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
        {
        }

        protected virtual void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Clears IsKeyboardFocused only for the source element, but every lost-focus event that
        /// reaches this element lowers the subtree count.
        /// </summary>
        private void OnLostKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
        {
            if (e.Source == this)
            {
                IsKeyboardFocused = false;
            }

            --this.subTreeIsKeyboardFocusedCount;
            this.CoerceValue(IsKeyboardFocusedWithinProperty);
        }

        protected virtual void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Sets IsKeyboardFocused only for the source element, but every got-focus event that
        /// reaches this element raises the subtree count before re-coercing the within-flag.
        /// </summary>
        private void OnGotKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
        {
            if (e.Source == this)
            {
                this.IsKeyboardFocused = true;
            }

            ++this.subTreeIsKeyboardFocusedCount;
            this.CoerceValue(IsKeyboardFocusedWithinProperty);
        }

        protected virtual void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raising the event here is what makes GotFocus visible to handlers, so overrides should
        /// call base.
        /// </summary>
        protected virtual void OnGotFocus(RoutedEventArgs e)
        {
            this.RaiseEvent(e);
        }

        /// <summary>
        /// Raising the event here is what makes LostFocus visible to handlers, so overrides should
        /// call base.
        /// </summary>
        protected virtual void OnLostFocus(RoutedEventArgs e)
        {
            this.RaiseEvent(e);
        }

        protected virtual void OnPreviewKeyDown(KeyEventArgs e)
        {
        }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        protected virtual void OnPreviewKeyUp(KeyEventArgs e)
        {
        }

        protected virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        /// <summary>
        /// The attached property is private to this class and defaults to null. Objects that
        /// ArrangeCore did not create never carry one of the two marker tags.
        /// </summary>
        private static readonly DependencyProperty InternalTagProperty =
            DependencyProperty.RegisterAttached(
                "InternalTag",
                typeof(object),
                typeof(UIElement),
                new PropertyMetadata(null));

        /// <summary>
        /// Reads the marker that ArrangeCore compares against visualClipCachedTag and
        /// visualTransformGroupTag.
        /// </summary>
        private static object GetInternalTag(DependencyObject geometry)
        {
            return geometry.GetValue(InternalTagProperty);
        }

        /// <summary>
        /// Stamps a marker on a geometry or transform group right after ArrangeCore creates it.
        /// </summary>
        private static void SetInternalTag(DependencyObject geometry, object value)
        {
            geometry.SetValue(InternalTagProperty, value);
        }
    }
}
