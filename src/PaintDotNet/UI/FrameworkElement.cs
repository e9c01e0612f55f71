using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Input;
using System.Windows;

namespace PaintDotNet.UI;

internal class FrameworkElement
    : UIElement,
      ISupportInitialize
{
    public FrameworkElement()
    {
    }

    protected override bool ShouldSubscribeToSubProperties(DependencyProperty property)
    {
        // Properties flagged AffectsArrange or AffectsMeasure need sub-property notifications, so
        // a change inside a value still invalidates layout.
        if (this.TryGetPropertyMetadata<FrameworkPropertyMetadata>(property) is { } metadata)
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
        // Layout is invalidated before the base handler runs, so base callbacks already see
        // invalid measure and arrange state.
        OnPropertyOrSubPropertyChanged(e.Property);
        base.OnPropertyChanged(e);
    }

    protected override void OnSubPropertyChanged(object source, DependencyProperty property)
    {
        OnPropertyOrSubPropertyChanged(property);
        base.OnSubPropertyChanged(source, property);
    }

    private void OnPropertyOrSubPropertyChanged(DependencyProperty property)
    {
        // Only properties registered with FrameworkPropertyMetadata can invalidate layout. Other
        // metadata types are ignored here.
        if (this.TryGetPropertyMetadata<FrameworkPropertyMetadata>(property) is { } metadata)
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

    public static readonly DependencyProperty TagProperty = FrameworkProperty.Register(
        nameof(Tag),
        typeof(object),
        typeof(FrameworkElement));

    public object? Tag
    {
        get => GetValue(TagProperty);
        set => SetValue(TagProperty, value);
    }

    #region Rendering
    private bool hasEverRendered;

    protected internal bool HasEverRendered => this.hasEverRendered;

    internal sealed override void RenderCore(IDrawingContext dc)
    {
        // Rendering is skipped while layout is stale. Invalidating both passes here queues new
        // layout so a later render can succeed.
        if (!IsMeasureValid || !IsArrangeValid)
        {
            // This is a safety measure to make sure scenarios where OnRender() was called
            // without the state of the visual tree being valid don't cause undefined behavior.
            // The WPF docs suggest explicitly throwing, but that wouldn't be all that useful
            // in many scenarios since the general scenario is that there's lag between when
            // something changed (e.g. the size of the rendering surface) and the new size is
            // propagated to every visual. So it would either be extremely noisy to either
            // not render anything step until the size has propagated, or unnecessarily copying
            // the contents of a back buffer for each size change.

            InvalidateMeasure();
            InvalidateArrange();
            return;
        }

        OnRender(dc);

        // The element's own drawing runs before the base rendering.
        base.RenderCore(dc);

        // This is set only after a render that got past the layout check, so HasEverRendered stays
        // false while layout was never valid.
        if (!this.hasEverRendered)
        {
            this.hasEverRendered = true;
        }
    }

    protected virtual void OnRender(IDrawingContext dc)
    {
        // No-op
    }
    #endregion

    #region ISupportInitialize

    protected virtual void OnInitialized()
    {
        // No-op
    }

    private static readonly DependencyPropertyKey IsInitializedPropertyKey = FrameworkProperty.RegisterReadOnly(
        nameof(IsInitialized),
        typeof(bool),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            default(bool).Boxed(),
            propertyChangedCallback: (s, e) => ((FrameworkElement)s).IsInitializedPropertyChanged(e),
            subPropertyChangedCallback: null,
            coerceValueCallback: static (dO, bV) => ((FrameworkElement)dO).CoerceIsInitializedProperty(bV)));

    public static readonly DependencyProperty IsInitializedProperty = IsInitializedPropertyKey.DependencyProperty;

    /// <summary>
    /// Gets a value that declares whether this element has been fully initialized.
    /// </summary>
    public bool IsInitialized => (bool)GetValue(IsInitializedProperty).NotNull();

    private void IsInitializedPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        // OnInitialized runs on every change to true, and IsLoaded is re-checked on every change
        // in either direction.
        if ((bool)e.NewValue)
        {
            OnInitialized();
        }

        ReevaluateIsLoaded();
    }

    private object? CoerceIsInitializedProperty(object? baseValue)
    {
        bool isInit;

        // Between BeginInit and EndInit the value is forced false, even when parented or the root
        // of a presentation source.
        if (this.isInitializing)
        {
            // Disallow anything from setting IsInitialized to true before EndInit()
            isInit = false;
        }
        else if (VisualParent is not null)
        {
            // If we have a visual parent, then we can't be a root element, and therefore we must already be initialized since we're being parented into the visual tree.
            isInit = true;
        }
        else if (PresentationSource.FromVisual(this) is { } presSource)
        {
            // We aren't being parented into the visual tree and we are not currently being initialized, so let's see if we're connected to a presentation source and we're the root element.
            
            if (presSource.RootVisual == this)
            {
                isInit = true;
            }
            else
            {
                // We are connected to a presentation source, we are not the root element, and we are not going to be initialized, so there's something very wrong.
                isInit = false;
            }
        }
        else
        {
            isInit = false;
        }

        return isInit.Boxed();
    }

    private bool isInitializing;

    public void BeginInit()
    {
        VerifyAccess();

        // Init can begin only once, and never after the element is already initialized, for
        // example by being parented.
        if (this.IsInitialized || this.isInitializing)
        {
            throw new AlreadyInitializedException();
        }

        this.isInitializing = true;
        // Re-coercing here drops IsInitialized to false at once for the duration of the init
        // block.
        CoerceValue(IsInitializedProperty);
    }

    public void EndInit()
    {
        VerifyAccess();
        
        // EndInit without a matching BeginInit throws.
        if (!this.isInitializing)
        {
            throw new WrongStateException();
        }

        this.isInitializing = false;
        // Re-coercion here may set IsInitialized true and so fire OnInitialized and the loaded
        // re-check.
        CoerceValue(IsInitializedProperty);
    }

    protected override void OnVisualParentChanged(Visual? oldParent, Visual? newParent)
    {
        base.OnVisualParentChanged(oldParent, newParent);
        // Re-parenting changes the coercion result, so IsInitialized is refreshed on every parent
        // change.
        CoerceValue(IsInitializedProperty);
    }
    #endregion

    #region IsLoaded and Loaded/Unloaded events

    private bool hasEverBeenLoaded;

    protected internal bool HasEverBeenLoaded => this.hasEverBeenLoaded;

    private static readonly DependencyPropertyKey IsLoadedPropertyKey = FrameworkProperty.RegisterReadOnly(
        nameof(IsLoaded),
        typeof(bool),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            default(bool).Boxed(),
            propertyChangedCallback: (s, e) => ((FrameworkElement)s).IsLoadedPropertyChanged(e)));

    public static readonly DependencyProperty IsLoadedProperty = IsLoadedPropertyKey.DependencyProperty;

    public event EventHandler? Loaded;

    public event EventHandler? Unloaded;

    public bool IsLoaded
    {
        get => (bool)GetValue(IsLoadedProperty).NotNull();
        private set => SetValue(IsLoadedPropertyKey, value.Boxed());
    }

    private void IsLoadedPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        if ((bool)e.NewValue)
        {
            // HasEverBeenLoaded is set before Loaded is raised, so handlers already see it true.
            this.hasEverBeenLoaded = true;
            Loaded.Raise(this);
        }
        else
        {
            // Unload only happens from bottom to top, so we propagate the changed event back down.

            Unloaded.Raise(this);
            
            // Only first-level FrameworkElement children are re-checked here. Each child that
            // becomes unloaded repeats this for its own children, carrying the unload down the
            // tree.
            foreach (var child in this.EnumerateFirstLevelChildren<FrameworkElement>(VisualTreeEnumerationOrder.BreadthFirst))
            {
                child.ReevaluateIsLoaded();
            }
        }
    }

    internal void NotifyLoaded()
    {
        // This is the only path that first sets IsLoaded true. ReevaluateIsLoaded only restores it
        // after HasEverBeenLoaded is set.
        IsLoaded = true;
    }

    private void ReevaluateIsLoaded()
    {
        // Losing the presentation source or initialized state always clears IsLoaded.
        if (PresentationSource.FromVisual(this) is not { } || !IsInitialized)
        {
            IsLoaded = false;
        }
        else if (HasEverBeenLoaded && !IsLoaded && HasEverBeenMeasured && HasEverBeenArranged)
        {
            // Children wait for the nearest FrameworkElement ancestor, so loading goes top-down.
            // An element with no such ancestor may load on its own.
            if (this.TryFindVisualAncestor<FrameworkElement>() is { } parent && !parent.IsLoaded)
            {
                // Don't set IsLoaded = true until the parent has been loaded.
                return;
            }

            IsLoaded = true;
        }
    }
    #endregion

    #region ActualSize, ActualWidth, ActualHeight
    private static readonly DependencyPropertyKey ActualWidthPropertyKey = FrameworkProperty.RegisterReadOnly(
        nameof(ActualWidth),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            default(double).Boxed()));

    public static readonly DependencyProperty ActualWidthProperty = ActualWidthPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey ActualHeightPropertyKey = FrameworkProperty.RegisterReadOnly(
        nameof(ActualHeight),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            default(double).Boxed()));

    public static readonly DependencyProperty ActualHeightProperty = ActualHeightPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey ActualSizePropertyKey = FrameworkProperty.RegisterReadOnly(
        nameof(ActualSize),
        typeof(SizeDouble),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            SizeDouble.BoxedZero));

    public static readonly DependencyProperty ActualSizeProperty = ActualSizePropertyKey.DependencyProperty;

    public static readonly RoutedEvent SizeChangedEvent = RoutedEvent.Register(
        nameof(SizeChanged),
        RoutingStrategy.Direct,
        typeof(SizeChangedEventHandler),
        typeof(FrameworkElement));

    public event SizeChangedEventHandler SizeChanged
    {
        add => AddHandler(SizeChangedEvent, value);
        remove => RemoveHandler(SizeChangedEvent, value);
    }

    public double ActualWidth
    {
        get => (double)GetValue(ActualWidthProperty).NotNull();
        private set => SetValue(ActualWidthPropertyKey, value.Boxed());
    }

    public double ActualHeight
    {
        get => (double)GetValue(ActualHeightProperty).NotNull();
        private set => SetValue(ActualHeightPropertyKey, value.Boxed());
    }

    public SizeDouble ActualSize
    {
        get => (SizeDouble)GetValue(ActualSizeProperty).NotNull();
        private set => SetValue(ActualSizePropertyKey, value);
    }

    protected override void OnRenderSizeChanged(SizeDouble oldValue, SizeDouble newValue)
    {
        // The three actual-size properties are set before SizeChanged is raised, so handlers read
        // the new values.
        ActualSize = newValue;
        ActualWidth = newValue.Width;
        ActualHeight = newValue.Height;

        RaiseEvent(new SizeChangedEventArgs(oldValue, newValue, SizeChangedEvent, this));

        // we do this last because the base method fires PropertyChangedevents.
        base.OnRenderSizeChanged(oldValue, newValue);
    }
    #endregion

    #region Layout

    public static readonly DependencyProperty WidthProperty = FrameworkProperty.Register(
        nameof(Width),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            double.NaN.Boxed(),
            FrameworkPropertyMetadataOptions.AffectsMeasure),
        ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

    public static readonly DependencyProperty HeightProperty = FrameworkProperty.Register(
        nameof(Height),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            double.NaN.Boxed(),
            FrameworkPropertyMetadataOptions.AffectsMeasure),
        ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

    public static readonly DependencyProperty MinWidthProperty = FrameworkProperty.Register(
        nameof(MinWidth),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            0.0.Boxed(),
            FrameworkPropertyMetadataOptions.AffectsMeasure),
        ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

    public static readonly DependencyProperty MinHeightProperty = FrameworkProperty.Register(
        nameof(MinHeight),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            0.0.Boxed(),
            FrameworkPropertyMetadataOptions.AffectsMeasure),
        ValidateValueCallbacks.DoubleIsNaNOrPositiveFinite);

    public static readonly DependencyProperty MaxWidthProperty = FrameworkProperty.Register(
        nameof(MaxWidth),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            double.NaN.Boxed(),
            FrameworkPropertyMetadataOptions.AffectsMeasure),
        ValidateValueCallbacks.DoubleIsNaNOrPositiveInfinityOrPositiveFinite);

    public static readonly DependencyProperty MaxHeightProperty = FrameworkProperty.Register(
        nameof(MaxHeight),
        typeof(double),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            double.NaN.Boxed(),
            FrameworkPropertyMetadataOptions.AffectsMeasure),
        ValidateValueCallbacks.DoubleIsNaNOrPositiveInfinityOrPositiveFinite);

    /// <summary>
    /// Gets or sets the preferred width of the element.
    /// </summary>
    /// <value>The preferred width, or <see cref="double.NaN"/> for the element report its preferred width automatically.</value>
    public double Width
    {
        get => (double)GetValue(WidthProperty).NotNull();
        set => SetValue(WidthProperty, value.Boxed());
    }

    /// <summary>
    /// Gets or sets the preferred height of the element.
    /// </summary>
    /// <value>The preferred height, or <see cref="double.NaN"/> for the element report its preferred height automatically.</value>
    public double Height
    {
        get => (double)GetValue(HeightProperty).NotNull();
        set => SetValue(HeightProperty, value.Boxed());
    }

    /// <summary>
    /// Gets or sets the minimum width of the element.
    /// </summary>
    /// <value>The minimum width, or 0.0 for the element to report its minimum width automatically.</value>
    public double MinWidth
    {
        get => (double)GetValue(MinWidthProperty).NotNull();
        set => SetValue(MinWidthProperty, value.Boxed());
    }

    /// <summary>
    /// Gets or sets the minimum height of the element.
    /// </summary>
    /// <value>The minimum height, or 0.0 for the element to report its minimum height automatically.</value>
    public double MinHeight
    {
        get => (double)GetValue(MinHeightProperty).NotNull();
        set => SetValue(MinHeightProperty, value.Boxed());
    }

    /// <summary>
    /// Gets or sets the maximum width of the element.
    /// </summary>
    /// <value>The maximum width, or <see cref="double.NaN"/> for the element to report its maximum width automatically.</value>
    public double MaxWidth
    {
        get => (double)GetValue(MaxWidthProperty).NotNull();
        set => SetValue(MaxWidthProperty, value.Boxed());
    }

    /// <summary>
    /// Gets or sets the maximum height of the element.
    /// </summary>
    /// <value>The maximum height, or <see cref="double.NaN"/> for the element to report its maximum height automatically.</value>
    public double MaxHeight
    {
        get => (double)GetValue(MaxHeightProperty).NotNull();
        set => SetValue(MaxHeightProperty, value.Boxed());
    }

    /// <summary>
    /// Measures the element using the given available size.
    /// </summary>
    /// <param name="availableSize">The available size.</param>
    /// <returns>The desired size of the element.</returns>
    protected sealed override SizeDouble MeasureCore(SizeDouble availableSize)
    {
        double minWidth = MinWidth;
        double minHeight = MinHeight;

        double maxWidth = MaxWidth;
        double maxHeight = MaxHeight;

        double sizeWidth = availableSize.Width;
        // NaN means no maximum. A NaN or infinite available width compares false or passes
        // through, so it reaches MeasureOverride unchanged.
        if (!double.IsNaN(maxWidth) && sizeWidth > maxWidth)
        {
            sizeWidth = maxWidth;
        }

        double sizeHeight = availableSize.Height;
        if (!double.IsNaN(maxHeight) && sizeHeight > maxHeight)
        {
            sizeHeight = maxHeight;
        }

        SizeDouble size = new(
            sizeWidth,
            sizeHeight);

        SizeDouble measuredSize;

        // Overrides see the size already limited by MaxWidth and MaxHeight, never the raw
        // available size.
        measuredSize = MeasureOverride(size);

        double desiredWidth = measuredSize.Width;
        if (desiredWidth < minWidth)
        {
            // Forcing a desired size greater than MinWidth?
            desiredWidth = minWidth;
        }

        // This runs after the MinWidth step, so when MinWidth exceeds MaxWidth the maximum wins.
        if (!double.IsNaN(maxWidth) && desiredWidth > maxWidth)
        {
            // Forcing a desired size less than MaxWidth?
            desiredWidth = maxWidth;
        }

        double desiredHeight = measuredSize.Height;
        if (desiredHeight < minHeight)
        {
            // Forcing a desired size greater than MinHeight?
            desiredHeight = minHeight;
        }

        if (!double.IsNaN(maxHeight) && desiredHeight > maxHeight)
        {
            // Forcing a desired size less than MaxHeight?
            desiredHeight = maxHeight;
        }

        SizeDouble realMeasuredSize = new(desiredWidth, desiredHeight);

        double desiredWidth2 = realMeasuredSize.Width;
        if (!double.IsNaN(maxWidth) && desiredWidth2 > maxWidth)
        {
            // Forcing a desired size less than MaxWidth?
            desiredWidth2 = maxWidth;
        }

        // The returned width never exceeds the (Max-limited) available width, even when MinWidth
        // asks for more.
        if (desiredWidth2 > sizeWidth)
        {
            desiredWidth2 = sizeWidth;
        }

        double desiredHeight2 = realMeasuredSize.Height;
        if (!double.IsNaN(maxHeight) && desiredHeight2 > maxHeight)
        {
            // Forcing a desired size less than MaxHeight?
            desiredHeight2 = maxHeight;
        }

        // The returned height never exceeds the (Max-limited) available height, even when
        // MinHeight asks for more.
        if (desiredHeight2 > sizeHeight)
        {
            desiredHeight2 = sizeHeight;
        }

        return new SizeDouble(desiredWidth2, desiredHeight2);
    }

    protected sealed override void OnMeasured()
    {
        base.OnMeasured();
    }

    /// <summary>
    /// Measures the element using the given available size.
    /// </summary>
    /// <param name="availableSize">The available size.</param>
    /// <returns>The desired size of the element.</returns>
    protected virtual SizeDouble MeasureOverride(SizeDouble availableSize)
    {
        // An unset (NaN) Width or Height contributes 0, so a plain element with no explicit size
        // asks for nothing beyond its minimums.
        double width = Width;
        double height = Height;

        double measureWidth = 0;
        if (!double.IsNaN(width))
        {
            measureWidth = width;
        }

        double measureHeight = 0;
        if (!double.IsNaN(height))
        {
            measureHeight = height;
        }

        return new SizeDouble(measureWidth, measureHeight);
    }

    protected sealed override void ArrangeCore(RectDouble finalRect)
    {
        // ArrangeOverride's return value is discarded; the base arrange uses finalRect as given.
        ArrangeOverride(finalRect.Size);
        base.ArrangeCore(finalRect);
    }

    protected override void OnArranged()
    {
        // Loaded can only become true once measure and arrange have both happened, so each arrange
        // pass gives it another chance.
        ReevaluateIsLoaded();

        base.OnArranged();
    }

    /// <summary>
    /// Arranges the element to its children by using the given final size.
    /// </summary>
    /// <param name="finalSize">The final size.</param>
    /// <returns>The final size of the element.</returns>
    protected virtual SizeDouble ArrangeOverride(SizeDouble finalSize)
    {
        return finalSize;
    }
    #endregion

    #region Cursor
    public static readonly DependencyProperty CursorProperty = FrameworkProperty.Register(
        nameof(Cursor),
        typeof(Cursor),
        typeof(FrameworkElement),
        new FrameworkPropertyMetadata(
            defaultValue: null,
            propertyChangedCallback: (s, e) => ((FrameworkElement)s).CursorPropertyChanged(e)));

    public Cursor? Cursor
    {
        get => (Cursor?)GetValue(CursorProperty);
        set => SetValue(CursorProperty, value);
    }

    private void CursorPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        // The cursor is refreshed at once only when the element is attached to a presentation
        // source.
        PresentationSource.FromVisual(this)?.UpdateCursor();
    }

    protected override void OnQueryCursor(QueryCursorEventArgs e)
    {
        // An earlier handler that set a cursor keeps it; this element does not override it.
        if (!e.Handled)
        {
            // A hidden element still supplies its cursor while it holds pointer capture within it.
            if (IsVisible || IsPointerCaptureWithin)
            {
                // A null Cursor leaves the query unhandled, so another element can answer.
                if (Cursor is Cursor cursor)
                {
                    e.Cursor = cursor;
                    e.Handled = true;
                }
            }
        }

        base.OnQueryCursor(e);
    }
    #endregion
}
