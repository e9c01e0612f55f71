/*
 * Adds layout sizing, a readiness lifecycle and cursor selection on top of UIElement. Width,
 * Height and their Min/Max bounds feed MeasureCore, which clamps the available size, lets
 * MeasureOverride propose a size, then clamps that size back into the bounds and the available
 * space. IsInitialized is a coerced read-only value, recomputed on BeginInit, EndInit and visual
 * parent changes. Its changes and each arrange pass call ReevaluateIsLoaded, which flips IsLoaded,
 * raises Loaded or Unloaded, and on unload makes child elements re-evaluate too. Rendering is
 * skipped, with layout invalidated, until both measure and arrange are valid.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Input;
using System;
using System.ComponentModel;
using System.Windows;

namespace PaintDotNet.UI
{
    /// <summary>
    /// BeginInit and EndInit must be paired, and only one pair can succeed: BeginInit throws once
    /// the element is initialized or already initializing, and EndInit throws without a matching
    /// BeginInit.
    /// </summary>
    internal class FrameworkElement
        : UIElement
        , ISupportInitialize
    {
        /// <summary>
        /// Registered without FrameworkPropertyMetadata layout flags, so changing Tag does not
        /// invalidate measure or arrange.
        /// </summary>
        public static readonly DependencyProperty TagProperty =
            FrameworkProperty.Register(
                nameof(Tag),
                typeof(object),
                typeof(FrameworkElement));

        /// <summary>
        /// The key stays private, so outside code can only read IsInitialized. In this class its
        /// value comes only from CoerceIsInitializedProperty, run through CoerceValue. Its change
        /// callback runs OnInitialized and ReevaluateIsLoaded.
        /// </summary>
        private static readonly DependencyPropertyKey IsInitializedPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsInitialized),
                typeof(bool),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((FrameworkElement)s).IsInitializedPropertyChanged(e),
                    subPropertyChangedCallback: null,
                    coerceValueCallback: (dO, bV) => ((FrameworkElement)dO).CoerceIsInitializedProperty(bV)));

        public static readonly DependencyProperty IsInitializedProperty = IsInitializedPropertyKey.DependencyProperty;

        /// <summary>
        /// Written only through the private IsLoaded setter, which NotifyLoaded and
        /// ReevaluateIsLoaded use; the change callback raises Loaded or Unloaded.
        /// </summary>
        private static readonly DependencyPropertyKey IsLoadedPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(IsLoaded),
                typeof(bool),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((FrameworkElement)s).IsLoadedPropertyChanged(e)));

        public static readonly DependencyProperty IsLoadedProperty = IsLoadedPropertyKey.DependencyProperty;

        /// <summary>
        /// ActualWidth, ActualHeight and ActualSize are copied from the render size in
        /// OnRenderSizeChanged and are never set anywhere else here.
        /// </summary>
        private static readonly DependencyPropertyKey ActualWidthPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(ActualWidth),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(DoubleUtil.GetBoxed(0)));

        public static readonly DependencyProperty ActualWidthProperty = ActualWidthPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ActualHeightPropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(ActualHeight),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(DoubleUtil.GetBoxed(0)));

        public static readonly DependencyProperty ActualHeightProperty = ActualHeightPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ActualSizePropertyKey =
            FrameworkProperty.RegisterReadOnly(
                nameof(ActualSize),
                typeof(SizeDouble),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    SizeDouble.BoxedZero));

        public static readonly DependencyProperty ActualSizeProperty = ActualSizePropertyKey.DependencyProperty;

        /// <summary>
        /// Direct routing means the event is delivered only to handlers on the element that raised
        /// it.
        /// </summary>
        public static readonly RoutedEvent SizeChangedEvent =
            RoutedEvent.Register(
                nameof(SizeChanged),
                RoutingStrategy.Direct,
                typeof(SizeChangedEventHandler),
                typeof(FrameworkElement));

        /// <summary>
        /// NaN, the default, means no explicit width, and MeasureOverride then proposes 0 for that
        /// axis. The validator admits only NaN or positive finite values, so infinity is refused.
        /// AffectsMeasure makes any change call InvalidateMeasure through
        /// OnPropertyOrSubPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            FrameworkProperty.Register(
                nameof(Width),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    DoubleUtil.GetBoxed(double.NaN),
                    FrameworkPropertyMetadataOptions.AffectsMeasure),
                ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

        public static readonly DependencyProperty HeightProperty =
            FrameworkProperty.Register(
                nameof(Height),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    DoubleUtil.GetBoxed(double.NaN),
                    FrameworkPropertyMetadataOptions.AffectsMeasure),
                ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

        /// <summary>
        /// The default of 0 imposes no minimum. A NaN minimum passes validation but never takes
        /// effect in MeasureCore, because any comparison with NaN is false.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty =
            FrameworkProperty.Register(
                nameof(MinWidth),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    DoubleUtil.GetBoxed(0.0),
                    FrameworkPropertyMetadataOptions.AffectsMeasure),
                ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

        public static readonly DependencyProperty MinHeightProperty =
            FrameworkProperty.Register(
                nameof(MinHeight),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    DoubleUtil.GetBoxed(0.0),
                    FrameworkPropertyMetadataOptions.AffectsMeasure),
                ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

        /// <summary>
        /// NaN, the default, means unbounded. Positive infinity is also accepted and behaves the
        /// same way, since no finite size compares greater than it.
        /// </summary>
        public static readonly DependencyProperty MaxWidthProperty =
            FrameworkProperty.Register(
                nameof(MaxWidth),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    DoubleUtil.GetBoxed(double.NaN),
                    FrameworkPropertyMetadataOptions.AffectsMeasure),
                ValidateValueCallbacks.DoubleIsNaNOrPositiveInfinityOrPositiveFinite);

        public static readonly DependencyProperty MaxHeightProperty =
            FrameworkProperty.Register(
                nameof(MaxHeight),
                typeof(double),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    DoubleUtil.GetBoxed(double.NaN),
                    FrameworkPropertyMetadataOptions.AffectsMeasure),
                ValidateValueCallbacks.DoubleIsNaNOrPositiveInfinityOrPositiveFinite);

        /// <summary>
        /// A change asks the presentation source, if there is one, to refresh the displayed cursor.
        /// </summary>
        public static readonly DependencyProperty CursorProperty =
            FrameworkProperty.Register(
                nameof(Cursor),
                typeof(Cursor),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    defaultValue: null,
                    (s, e) => ((FrameworkElement)s).CursorPropertyChanged(e)));

        /// <summary>
        /// True only between BeginInit and EndInit; while it is set, the coercion forces
        /// IsInitialized to false.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// Set after the first complete render and never cleared in this class.
        /// </summary>
        private bool hasEverRendered;
        /// <summary>
        /// Set the first time IsLoaded becomes true and never cleared. ReevaluateIsLoaded needs it
        /// before it will set IsLoaded back to true.
        /// </summary>
        private bool hasEverBeenLoaded;

        public FrameworkElement()
        {
        }

        /// <summary>
        /// Layout-affecting properties also subscribe to changes inside their values, so
        /// OnSubPropertyChanged can invalidate layout for those inner changes as well as for
        /// whole-value replacements.
        /// </summary>
        protected override bool ShouldSubscribeToSubProperties(DependencyProperty property)
        {
            var metadata = TryGetPropertyMetadata<FrameworkPropertyMetadata>(property);

            if (metadata is not null)
            {
                if (metadata.AffectsArrange || metadata.AffectsMeasure)
                {
                    return true;
                }
            }

            return base.ShouldSubscribeToSubProperties(property);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPropertyOrSubPropertyChanged(e.Property);
            base.OnPropertyChanged(e);
        }

        protected override void OnSubPropertyChanged(object source, DependencyProperty property)
        {
            OnPropertyOrSubPropertyChanged(property);
            base.OnSubPropertyChanged(source, property);
        }

        /// <summary>
        /// Shared by whole-value and sub-property changes. Properties without
        /// FrameworkPropertyMetadata invalidate nothing here, and a property with both flags
        /// invalidates both arrange and measure.
        /// </summary>
        private void OnPropertyOrSubPropertyChanged(DependencyProperty property)
        {
            var metadata = TryGetPropertyMetadata<FrameworkPropertyMetadata>(property);

            if (metadata is not null)
            {
                if (metadata.AffectsArrange)
                {
                    InvalidateArrange();
                }

                if (metadata.AffectsMeasure)
                {
                    InvalidateMeasure();
                }
            }
        }

        public object? Tag
        {
            get => GetValue(TagProperty);
            set => SetValue(TagProperty, value);
        }

        protected internal bool HasEverRendered => hasEverRendered;

        /// <summary>
        /// Sealed, so subclasses draw through OnRender instead. When layout is stale, the element
        /// requests new measure and arrange passes and returns without drawing anything, skipping
        /// base.RenderCore as well. hasEverRendered is therefore set only after a pass that
        /// actually drew.
        /// </summary>
        internal sealed override void RenderCore(IDrawingContext dc)
        {
            if (!IsMeasureValid || !IsArrangeValid)
            {
                InvalidateMeasure();
                InvalidateArrange();
                return;
            }

            OnRender(dc);

            base.RenderCore(dc);

            if (!hasEverRendered)
            {
                hasEverRendered = true;
            }
        }

        protected virtual void OnRender(IDrawingContext dc)
        {
        }

        protected virtual void OnInitialized()
        {
        }

        public bool IsInitialized => (bool)GetValue(IsInitializedProperty);

        /// <summary>
        /// OnInitialized runs only on the change to true. Both directions re-evaluate IsLoaded, so
        /// losing initialization, for example on detachment, also sets IsLoaded to false.
        /// </summary>
        private void IsInitializedPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                OnInitialized();
            }

            ReevaluateIsLoaded();
        }

        /// <summary>
        /// The base value is ignored, and the result depends only on the element's position.
        /// Initializing gives false; having a visual parent gives true; with no parent, the result
        /// is true only when the element is the root visual of its presentation source. For
        /// example, a detached element that is not any source's root gets false.
        /// </summary>
        private object CoerceIsInitializedProperty(object? baseValue)
        {
            bool isInitialized;

            if (isInitializing)
            {
                isInitialized = false;
            }
            else if (VisualParent is not null)
            {
                isInitialized = true;
            }
            else
            {
                var presentationSource = PresentationSource.FromVisual(this);

                if (presentationSource is null)
                {
                    isInitialized = false;
                }
                else if (ReferenceEquals(presentationSource.RootVisual, this))
                {
                    isInitialized = true;
                }
                else
                {
                    isInitialized = false;
                }
            }

            return BooleanUtil.GetBoxed(isInitialized);
        }

        /// <summary>
        /// VerifyAccess ties the call to the element's owning thread. The guard means IsInitialized
        /// is false on entry, and the coercion keeps it false while the flag is set.
        /// </summary>
        public void BeginInit()
        {
            VerifyAccess();

            if (IsInitialized || isInitializing)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }

            isInitializing = true;

            CoerceValue(IsInitializedProperty);
        }

        /// <summary>
        /// The flag must be cleared before the coercion runs, or the coercion would still return
        /// false.
        /// </summary>
        public void EndInit()
        {
            VerifyAccess();

            if (!isInitializing)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }

            isInitializing = false;

            // We may be about to the top-most visual, so recalculate our IsInitialized flag
            CoerceValue(IsInitializedProperty);
        }

        /// <summary>
        /// Attaching to any parent makes the element initialized unless it is inside
        /// BeginInit/EndInit. Detaching makes it uninitialized unless it is the root of a
        /// presentation source.
        /// </summary>
        protected override void OnVisualParentChanged(Visual? oldParent, Visual? newParent)
        {
            base.OnVisualParentChanged(oldParent, newParent);

            // Our parent has changed, so recalculate our IsInitialized flag
            CoerceValue(IsInitializedProperty);
        }

        protected internal bool HasEverBeenLoaded => hasEverBeenLoaded;

        public bool IsLoaded
        {
            get => (bool)GetValue(IsLoadedProperty);
            private set => SetValue(IsLoadedPropertyKey, BooleanUtil.GetBoxed(value));
        }

        private void IsLoadedPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // hasEverBeenLoaded is set before Loaded is raised, so handlers already see
                // HasEverBeenLoaded as true. Only unloading cascades to children from here.
                hasEverBeenLoaded = true;
                this.Loaded.Raise(this);
            }
            else
            {
                this.Unloaded.Raise(this);

                // Force our children to re-evaluate. This cascades IsLoaded
                // throughout our visual hierarchy. We must do this via a 
                // breadth-first traversal so that we always notify /all/ 
                // children of a change in their parent's loaded status before
                // we start cascading the re-evaluation down.
                foreach (FrameworkElement child in this.EnumerateFirstLevelChildren<FrameworkElement>(VisualTreeEnumerationOrder.BreadthFirst))
                {
                    child.ReevaluateIsLoaded();
                }
            }
        }

        /// <summary>
        /// Sets IsLoaded unconditionally, bypassing ReevaluateIsLoaded's checks. In this class it
        /// is the only way an element that was never loaded can first become loaded, because
        /// ReevaluateIsLoaded returns to true only after an earlier load.
        /// </summary>
        internal void NotifyLoaded()
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Unloading can happen on any call, when the element has no presentation source or is not
        /// initialized. Reloading needs all of these: an earlier load, being currently unloaded,
        /// having been measured and arranged, and a loaded nearest FrameworkElement ancestor (or no
        /// such ancestor). For example, a previously loaded element that is reattached under a
        /// loaded parent becomes loaded again on its next arrange, through OnArranged.
        /// </summary>
        private void ReevaluateIsLoaded()
        {
            if (PresentationSource.FromVisual(this) is null || !IsInitialized)
            {
                IsLoaded = false;
            }
            else if (
                HasEverBeenLoaded && 
                !IsLoaded &&
                HasEverBeenMeasured && 
                HasEverBeenArranged)
            {
                // We only notify IsLoaded flag changes if our parent is allowing it.
                // When our parent notifies, it will force our children to re-evaluate.
                var parent = this.TryFindVisualAncestor<FrameworkElement>();

                // An unloaded ancestor blocks reloading, so the element stays unloaded and
                // IsLoaded is left unchanged.
                if (parent is not null && !parent.IsLoaded)
                {
                    return;
                }

                IsLoaded = true;
            }
        }

        public event EventHandler? Loaded;

        public event EventHandler? Unloaded;

        public double ActualWidth
        {
            get => (double)GetValue(ActualWidthProperty);
            private set => SetValue(ActualWidthPropertyKey, value.GetBoxed());
        }

        public double ActualHeight
        {
            get => (double)GetValue(ActualHeightProperty);
            private set => SetValue(ActualHeightPropertyKey, value.GetBoxed());
        }

        public SizeDouble ActualSize
        {
            get => (SizeDouble)GetValue(ActualSizeProperty);
            private set => SetValue(ActualSizePropertyKey, value);
        }

        public event SizeChangedEventHandler? SizeChanged
        {
            add => AddHandler(SizeChangedEvent, value);
            remove => RemoveHandler(SizeChangedEvent, value);
        }

        /// <summary>
        /// The Actual* properties are updated before SizeChanged is raised, so handlers already
        /// read the new values.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeDouble oldValue, SizeDouble newValue)
        {
            ActualSize = newValue;
            ActualWidth = newValue.Width;
            ActualHeight = newValue.Height;

            RaiseEvent(new SizeChangedEventArgs(oldValue, newValue, SizeChangedEvent, this));

            base.OnRenderSizeChanged(oldValue, newValue);
        }

        /// <summary>
        /// Sealed, so subclasses shape measurement only through MeasureOverride. Example: available
        /// 300×200, MaxWidth 250, MinWidth 50 and Width NaN give a constrained size of 250×200. The
        /// override returns 0×0, the width is raised to 50, and the result is 50×0. With Width 400
        /// instead, the override returns 400 and the width clamps to 250.
        /// </summary>
        protected sealed override SizeDouble MeasureCore(SizeDouble availableSize)
        {
            double minWidth = MinWidth;
            double minHeight = MinHeight;
            double maxWidth = MaxWidth;
            double maxHeight = MaxHeight;

            // A NaN maximum leaves the available size unchanged, so an infinite available width
            // stays infinite.
            double constrainedAvailableWidth = availableSize.Width;

            if (!double.IsNaN(maxWidth) && constrainedAvailableWidth > maxWidth)
            {
                constrainedAvailableWidth = maxWidth;
            }

            double constrainedAvailableHeight = availableSize.Height;

            if (!double.IsNaN(maxHeight) && constrainedAvailableHeight > maxHeight)
            {
                constrainedAvailableHeight = maxHeight;
            }

            SizeDouble constrainedAvailableSize = new SizeDouble(constrainedAvailableWidth, constrainedAvailableHeight);
            SizeDouble overrideSize = MeasureOverride(constrainedAvailableSize);

            // The minimum is applied before the maximum, so if MinWidth exceeds MaxWidth, MaxWidth
            // wins.
            double finalOverrideWidth = overrideSize.Width;

            if (finalOverrideWidth < minWidth)
            {
                finalOverrideWidth = minWidth;
            }

            if (!double.IsNaN(maxWidth) && finalOverrideWidth > maxWidth)
            {
                finalOverrideWidth = maxWidth;
            }

            double finalOverrideHeight = overrideSize.Height;

            if (finalOverrideHeight < minHeight)
            {
                finalOverrideHeight = minHeight;
            }

            if (!double.IsNaN(maxHeight) && finalOverrideHeight > maxHeight)
            {
                finalOverrideHeight = maxHeight;
            }

            SizeDouble finalOverrideSize = new SizeDouble(finalOverrideWidth, finalOverrideHeight);

            // This second clamp also caps the size at the constrained available space, so the
            // returned size never exceeds what was offered, even against MinWidth. Example:
            // available width 30 and MinWidth 50 give 50, which is cut back to 30.
            double intermediateOverrideWidth;

            intermediateOverrideWidth = finalOverrideSize.Width;

            if (!double.IsNaN(maxWidth) && intermediateOverrideWidth > maxWidth)
            {
                intermediateOverrideWidth = maxWidth;
            }

            if (intermediateOverrideWidth > constrainedAvailableWidth)
            {
                intermediateOverrideWidth = constrainedAvailableWidth;
            }

            double intermediateOverrideHeight;

            intermediateOverrideHeight = finalOverrideSize.Height;

            if (!double.IsNaN(maxHeight) && intermediateOverrideHeight > maxHeight)
            {
                intermediateOverrideHeight = maxHeight;
            }

            if (intermediateOverrideHeight > constrainedAvailableHeight)
            {
                intermediateOverrideHeight = constrainedAvailableHeight;
            }

            // Return the final clamped size

            return new SizeDouble(intermediateOverrideWidth, intermediateOverrideHeight);
        }

        /// <summary>
        /// Sealed, so subclasses cannot hook the end of measurement; it only defers to the base.
        /// </summary>
        protected sealed override void OnMeasured()
        {
            base.OnMeasured();
        }

        /// <summary>
        /// Proposes the explicit Width and Height, or 0 for an axis left as NaN, and ignores
        /// availableSize. Example: Width 120 with Height NaN gives 120×0, which MeasureCore then
        /// clamps.
        /// </summary>
        protected virtual SizeDouble MeasureOverride(SizeDouble availableSize)
        {
            double finalWidth = Width;
            double finalHeight = Height;

            double 
                retWidth = 0, 
                retHeight = 0;

            if (!double.IsNaN(finalWidth))
            {
                retWidth = finalWidth;
            }

            if (!double.IsNaN(finalHeight))
            {
                retHeight = finalHeight;
            }

            return new SizeDouble(retWidth, retHeight);
        }

        protected sealed override void ArrangeCore(RectDouble finalRect)
        {
            // Note: this statement is probably useless since we don't use ArrangeOverride's returned
            // value. We call the method in case of side-effects.
            ArrangeOverride(finalRect.Size);

            // The base receives finalRect exactly as passed, so ArrangeOverride cannot change the
            // rectangle the element is arranged into.
            base.ArrangeCore(finalRect);
        }

        protected virtual SizeDouble ArrangeOverride(SizeDouble finalSize)
        {
            return finalSize;
        }

        /// <summary>
        /// Each arrange pass re-evaluates IsLoaded, and this is how a previously loaded element
        /// becomes loaded again once it has been laid out.
        /// </summary>
        protected override void OnArranged()
        {
            ReevaluateIsLoaded();
            base.OnArranged();
        }

        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value.GetBoxed());
        }

        public double Height
        {
            get => (double)GetValue(HeightProperty);
            set => SetValue(HeightProperty, value.GetBoxed());
        }

        public double MinWidth
        {
            get => (double)GetValue(MinWidthProperty);
            set => SetValue(MinWidthProperty, value.GetBoxed());
        }

        public double MinHeight
        {
            get => (double)GetValue(MinHeightProperty);
            set => SetValue(MinHeightProperty, value.GetBoxed());
        }

        public double MaxWidth
        {
            get => (double)GetValue(MaxWidthProperty);
            set => SetValue(MaxWidthProperty, value.GetBoxed());
        }

        public double MaxHeight
        {
            get => (double)GetValue(MaxHeightProperty);
            set => SetValue(MaxHeightProperty, value.GetBoxed());
        }

        public Cursor? Cursor
        {
            get => (Cursor?)GetValue(CursorProperty);
            set => SetValue(CursorProperty, (object?)value);
        }

        /// <summary>
        /// Without a presentation source nothing happens here; the new cursor is picked up later
        /// through OnQueryCursor.
        /// </summary>
        private void CursorPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var presentationSource = PresentationSource.FromVisual(this);

            if (presentationSource is not null)
            {
                presentationSource.UpdateCursor();
            }
        }

        /// <summary>
        /// An earlier handler that marked the event handled takes priority. The element supplies
        /// its cursor only while visible or holding mouse capture within it. A null Cursor leaves
        /// the event unhandled, so another element can choose the cursor.
        /// </summary>
        protected override void OnQueryCursor(QueryCursorEventArgs e)
        {
            if (!e.Handled)
            {
                if (IsVisible || IsMouseCaptureWithin)
                {
                    var cursor = Cursor;

                    if (cursor is not null)
                    {
                        e.Cursor = cursor;
                        e.Handled = true;
                    }
                }
            }

            base.OnQueryCursor(e);
        }
    }
}
