/*
 * Defines the base element of a retained UI tree: it runs layout, maps layout properties onto
 * visual properties, and tracks input state. Measure and Arrange store their last input and then
 * call the overridable MeasureCore and ArrangeCore inside protected regions; validity flags plus
 * bubbling invalidation events decide when the LayoutManager is asked to run them again.
 * ArrangeCore turns the clip, render transform and origin into VisualClip and VisualTransform, and
 * it reuses geometry and transform objects it has tagged itself. Static class handlers keep
 * subtree counters that drive the read-only mouse-over, capture and keyboard-focus properties.
 * Per-instance routed handlers are stored in a dictionary and invoked from OnEvent.
 */
namespace PaintDotNet.UI;

using Collections;
using Diagnostics;
using Direct2D1;
using Input;
using ObjectModel;
using Rendering;
using System.ComponentModel;
using System.Windows;
using Threading;
using Media;

/// <summary>
/// Subclasses customize behaviour by overriding RenderCore, MeasureCore, ArrangeCore and the
/// virtual On* hooks; the layout, clipping and input bookkeeping stay in this sealed and private
/// code.
/// </summary>
internal abstract class UIElement
    : Visual
{
    /// <summary>
    /// Each of the three regions wraps only the matching Core call, so a subclass override runs
    /// inside it. The flags permit nested entry and entry from a thread other than the one that
    /// created the element.
    /// </summary>
    private readonly ProtectedRegion renderRegion = new(nameof(UIElement) + "::" + nameof(Render), ProtectedRegionOptions.AllowNested | ProtectedRegionOptions.AllowNonCreationThreadAccess);
    private readonly ProtectedRegion measureRegion = new(nameof(UIElement) + "::" + nameof(Measure), ProtectedRegionOptions.AllowNested | ProtectedRegionOptions.AllowNonCreationThreadAccess);
    private readonly ProtectedRegion arrangeRegion = new(nameof(UIElement) + "::" + nameof(Arrange), ProtectedRegionOptions.AllowNested | ProtectedRegionOptions.AllowNonCreationThreadAccess);

    /// <summary>
    /// These are identity sentinels stored through InternalTag on geometry and transform objects
    /// that ArrangeCore creates. A later arrange can then recognize its own object by reference and
    /// change it in place, while an object obtained from Clip or RenderTransform is never changed.
    /// </summary>
    private static readonly object visualClipCachedTag = new();
    private static readonly object visualTransformGroupTag = new();

    /// <summary>
    /// Most input events get two class handlers. The "Always" handler is registered with the
    /// trailing true flag and does the bookkeeping (counters, IsMouseDirectlyOver, IsMouseCaptured,
    /// IsKeyboardFocused). The virtual hook is registered without the flag. The Preview/normal
    /// mouse button, move and key events get only the virtual hook.
    /// </summary>
    static UIElement()
    {
        // The bubbling enter and leave events drive subTreeMouseEnterCount. The plain MouseEnter
        // event only feeds the OnMouseEnter hook.
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseEnterBubbleEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnMouseEnterBubbleAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseEnterEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnMouseEnter(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.PreviewMouseDownEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnPreviewMouseDown(e)));
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseDownEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnMouseDown(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.PreviewMouseMoveEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnPreviewMouseMove(e)));
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseMoveEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnMouseMove(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.PreviewMouseUpEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnPreviewMouseUp(e)));
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseUpEvent, new MouseButtonEventHandler((s, e) => ((UIElement)s).OnMouseUp(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseLeaveBubbleEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnMouseLeaveBubbleAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.MouseLeaveEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnMouseLeave(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.GotMouseCaptureEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnGotMouseCaptureAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.GotMouseCaptureEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnGotMouseCapture(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.LostMouseCaptureEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnLostMouseCaptureAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.LostMouseCaptureEvent, new MouseEventHandler((s, e) => ((UIElement)s).OnLostMouseCapture(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.QueryCursorEvent, new QueryCursorEventHandler((s, e) => ((UIElement)s).OnQueryCursorAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Mouse.QueryCursorEvent, new QueryCursorEventHandler((s, e) => ((UIElement)s).OnQueryCursor(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnPreviewLostKeyboardFocusAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnPreviewLostKeyboardFocus(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.PreviewGotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnPreviewGotKeyboardFocusAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.PreviewGotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnPreviewGotKeyboardFocus(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnLostKeyboardFocusAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnLostKeyboardFocus(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnGotKeyboardFocusAlways(e)), true);
        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((UIElement)s).OnGotKeyboardFocus(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.PreviewKeyDownEvent, new KeyEventHandler((s, e) => ((UIElement)s).OnPreviewKeyDown(e)));
        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.KeyDownEvent, new KeyEventHandler((s, e) => ((UIElement)s).OnKeyDown(e)));

        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.PreviewKeyUpEvent, new KeyEventHandler((s, e) => ((UIElement)s).OnPreviewKeyUp(e)));
        EventManager.RegisterClassHandler(typeof(UIElement), Keyboard.KeyUpEvent, new KeyEventHandler((s, e) => ((UIElement)s).OnKeyUp(e)));
    }

    protected UIElement()
    {
        // Property-changed callbacks run only when a value changes. Without this call the default
        // Opacity and Visibility would never be pushed into VisualOpacity.
        UpdateVisualOpacity();
    }

    #region Name

    public static readonly DependencyProperty NameProperty =
        FrameworkProperty.Register(
            nameof(Name),
            typeof(string),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                null));

    public string Name
    {
        get => (string)GetValue(NameProperty);
        set => SetValue(NameProperty, value);
    }

    #endregion

    #region IsEnabled

    /// <summary>
    /// This value is inherited and is also coerced against the UI parent. A child whose own value
    /// is true still reads false while its parent is disabled.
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
        get => (bool)GetValue(IsEnabledProperty);
        set => SetValue(IsEnabledProperty, value);
    }

    /// <summary>
    /// This hook receives the effective value after coercion, so it also fires when a parent's
    /// change flips this element's coerced value.
    /// </summary>
    protected virtual void OnIsEnabledChanged(bool oldValue, bool newValue)
    {
    }

    private void IsEnabledPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        OnIsEnabledChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    /// <summary>
    /// Coercion can only turn true into false, never false into true. For example, a base value of
    /// true with a disabled parent gives false. With no UI parent, or with an enabled parent, the
    /// base value passes through unchanged.
    /// </summary>
    private object? CoerceIsEnabledProperty(object? baseValue)
    {
        bool isEnabled = (bool)baseValue!;
        if (!isEnabled)
        {
            return baseValue;
        }

        UIElement? parent = this.GetUIParent();
        if (parent is null)
        {
            return baseValue;
        }
        else if (!parent.IsEnabled)
        {
            return BooleanUtil.GetBoxed(false);
        }
        else
        {
            return baseValue;
        }
    }
    #endregion

    #region Rendering

    /// <summary>
    /// Render is sealed so that every subclass drawing goes through RenderCore inside renderRegion.
    /// base.Render runs only after that scope has been left.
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
    /// Override this to draw the element's own content. The default draws nothing.
    /// </summary>
    internal virtual void RenderCore(IDrawingContext dc)
    {
    }

    #endregion

    #region IsVisible

    /// <summary>
    /// The key stays private, and the coercion callback computes the value from other state. The
    /// default is false, so an element reports not visible until something re-runs coercion, for
    /// example an arrange that changes its size.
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

    public bool IsVisible => (bool)GetValue(IsVisibleProperty);

    /// <summary>
    /// This event is raised from the change callback, so it fires only when the coerced value
    /// actually flips.
    /// </summary>
    public event DependencyPropertyChangedEventHandler IsVisibleChanged;

    private void IsVisiblePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        IsVisibleChanged.Raise(this, e);
    }

    /// <summary>
    /// The base value is ignored; the result is rebuilt each time from opacity, clipping,
    /// Visibility and the parent. For example, with ClipToBounds at its default true and RenderSize
    /// still 0x0 before the first arrange, the result is false. Opacity, Visibility, Clip,
    /// ClipToBounds, IsHitTestVisible and render-size changes all re-run this method through
    /// CoerceValue.
    /// </summary>
    private object? CoerceIsVisibleProperty(object? baseValue)
    {
        // Comparing against Epsilon treats 0 and any negative opacity as invisible. Opacity is not
        // clamped to a range anywhere in this code.
        if (Opacity <= double.Epsilon)
        {
            return BooleanUtil.GetBoxed(false);
        }

        if (ClipToBounds && RenderSize.HasPositiveArea is false)
        {
            return BooleanUtil.GetBoxed(false);
        }

        if (Clip.IsEmpty)
        {
            return BooleanUtil.GetBoxed(false);
        }

        if (this.Visibility != Visibility.Visible)
        {
            return BooleanUtil.GetBoxed(false);
        }

        // A non-visible parent hides the whole subtree, in the same way that parent-based coercion
        // works for IsEnabled.
        UIElement? parent = this.GetUIParent();
        if (parent is not null && !parent.IsVisible)
        {
            return BooleanUtil.GetBoxed(false);
        }

        return BooleanUtil.GetBoxed(true);
    }
    #endregion

    #region EdgeMode

    /// <summary>
    /// The value is inherited and is copied into VisualEdgeMode only during ArrangeCore, which is
    /// why a change triggers a new arrange.
    /// </summary>
    public static readonly DependencyProperty EdgeModeProperty =
        FrameworkProperty.Register(
            nameof(EdgeMode),
            typeof(EdgeMode),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                EnumUtil.GetBoxed(EdgeMode.Unspecified),
                FrameworkPropertyMetadataOptions.Inherits |
                FrameworkPropertyMetadataOptions.AffectsArrange));

    public EdgeMode EdgeMode
    {
        get => (EdgeMode)GetValue(EdgeModeProperty);
        set => SetValue(EdgeModeProperty, EnumUtil.GetBoxed(value));
    }

    #endregion

    #region RenderTransform

    /// <summary>
    /// The default is Transform.Identity, which ArrangeCore maps to a null VisualTransform. The
    /// transform only reaches the visual through ArrangeCore, so a change needs a new arrange.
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
        get => (Transform)GetValue(RenderTransformProperty);
        set => SetValue(RenderTransformProperty, value);
    }

    #endregion

    #region RenderTransformOrigin

    /// <summary>
    /// The default is zero, which lets ArrangeCore assign the render transform directly without
    /// building a wrapping group.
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
        get => (Point2Double)GetValue(RenderTransformOriginProperty);
        set => SetValue(RenderTransformOriginProperty, value);
    }

    #endregion

    #region RenderTransformOriginUnits

    /// <summary>
    /// With Proportional units the origin is a fraction of the arranged size; with Absolute units
    /// it is used as a position as given. See the switch in ArrangeCore.
    /// </summary>
    public static readonly DependencyProperty RenderTransformOriginUnitsProperty =
        FrameworkProperty.Register(
            nameof(RenderTransformOriginUnits),
            typeof(RenderTransformOriginUnits),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                EnumUtil.GetBoxed(RenderTransformOriginUnits.Proportional),
                FrameworkPropertyMetadataOptions.AffectsArrange));

    public RenderTransformOriginUnits RenderTransformOriginUnits
    {
        get => (RenderTransformOriginUnits)GetValue(RenderTransformOriginUnitsProperty);
        set => SetValue(RenderTransformOriginUnitsProperty, EnumUtil.GetBoxed(value));
    }

    #endregion

    #region Measure

    /// <summary>
    /// This is null until the first Measure call. After that it holds the size that CallMeasureCore
    /// reuses when measure is run again without a new size.
    /// </summary>
    private SizeDouble? lastMeasureAvailableSize;
    private SizeDouble desiredSize = SizeDouble.Zero;

    protected internal bool HasEverBeenMeasured => lastMeasureAvailableSize.HasValue;
    protected internal bool IsMeasureValid => isMeasureValid;

    /// <summary>
    /// Set by CallMeasureCore and cleared by InvalidateMeasure. A new element starts invalid.
    /// </summary>
    private bool isMeasureValid;

    /// <summary>
    /// The event bubbles from the invalidated element. Any handler that marks it handled prevents
    /// the element from being queued with the LayoutManager.
    /// </summary>
    internal static readonly RoutedEvent MeasureInvalidatedEvent =
        RoutedEvent.Register(
            nameof(MeasureInvalidated),
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(UIElement));

    public SizeDouble DesiredSize => desiredSize;

    /// <summary>
    /// Work is done only on the transition from valid to invalid, so repeated calls do not raise or
    /// queue again. An element that has never been measured is the exception: it raises and queues
    /// on every call, because the condition stays true until Measure runs.
    /// </summary>
    public void InvalidateMeasure()
    {
        VerifyAccess();

        if (isMeasureValid || !HasEverBeenMeasured)
        {
            isMeasureValid = false;

            RoutedEventArgs args = new (MeasureInvalidatedEvent, this);
            RaiseEvent(args);

            if (!args.Handled)
            {
                LayoutManager.EnqueueMeasure(this);
            }
        }
    }

    /// <summary>
    /// The size is stored before measuring, so a later CallMeasureCore repeats the measure with
    /// this same available size.
    /// </summary>
    public void Measure(SizeDouble availableSize)
    {
        lastMeasureAvailableSize = availableSize;
        CallMeasureCore();
    }

    /// <summary>
    /// This runs MeasureCore again with the stored available size and throws if Measure has never
    /// supplied one. A new desired size may change the placement, so arrange is invalidated inside
    /// the region. OnMeasured runs only after the region has been left.
    /// </summary>
    internal void CallMeasureCore()
    {
        VerifyAccess();

        if (!HasEverBeenMeasured)
        {
            ExceptionUtil.ThrowInvalidOperationException();
        }

        using (measureRegion.UseEnterScope())
        {
            // The default from GetValueOrDefault is never used here, because the
            // HasEverBeenMeasured check above already throws when no value is stored.
            SizeDouble availableSize = lastMeasureAvailableSize.GetValueOrDefault();
            SizeDouble newDesiredSize = MeasureCore(availableSize);
            desiredSize = newDesiredSize;
            isMeasureValid = true;

            InvalidateArrange();
        }

        OnMeasured();
    }

    protected virtual void OnMeasured()
    {
    }

    /// <summary>
    /// The default result is a zero desired size. Overrides return the size the element wants
    /// within availableSize.
    /// </summary>
    protected virtual SizeDouble MeasureCore(SizeDouble availableSize)
    {
        return new SizeDouble(0, 0);
    }
    #endregion

    #region Arrange

    /// <summary>
    /// This is null until the first Arrange call. CallArrangeCore replays this stored rectangle.
    /// </summary>
    private RectDouble? lastArrangeFinalRect;

    protected internal bool IsArrangeValid => isArrangeValid;

    protected internal bool HasEverBeenArranged => lastArrangeFinalRect.HasValue;

    private bool isArrangeValid;

    internal static readonly RoutedEvent ArrangeInvalidatedEvent =
        RoutedEvent.Register(
            nameof(ArrangeInvalidated),
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(UIElement));

    /// <summary>
    /// A rectangle that is not finite is replaced by RectDouble.Zero before it is stored. For
    /// example, a width of Infinity arranges the element at (0,0) with size 0x0, which then makes
    /// IsVisible false when ClipToBounds is set.
    /// </summary>
    public void Arrange(RectDouble finalRect)
    {
        VerifyAccess();

        RectDouble validFinalRect = finalRect.IsFinite ? finalRect : RectDouble.Zero;
        lastArrangeFinalRect = validFinalRect;
        CallArrangeCore();
    }

    /// <summary>
    /// Like CallMeasureCore, this repeats the last arrange with the stored rectangle and throws if
    /// Arrange has never been called.
    /// </summary>
    internal void CallArrangeCore()
    {
        VerifyAccess();

        if (!HasEverBeenArranged)
        {
            ExceptionUtil.ThrowInvalidOperationException();
        }

        using (arrangeRegion.UseEnterScope())
        {
            // The null-forgiving access is valid because the HasEverBeenArranged check above
            // throws when no rectangle is stored.
            ArrangeCore(lastArrangeFinalRect!.Value);
        }

        OnArranged();
    }

    protected virtual void OnArranged()
    {
    }

    /// <summary>
    /// The default arrange copies layout state into the visual: render size, edge mode, offset,
    /// clip and transform. It then requests a render, marks arrange as valid, and reports a size
    /// change last. Overrides that replace this method take over all of those duties.
    /// </summary>
    protected virtual void ArrangeCore(RectDouble finalRect)
    {
        // The old size is read from the field before RenderSize is assigned, so
        // OnRenderSizeChanged can receive both values.
        SizeDouble oldSize = renderSize;
        SizeDouble newSize = finalRect.Size;

        RenderSize = newSize;

        // An identity transform is treated the same as no transform, so VisualTransform is cleared
        // below.
        Transform? renderTransform = RenderTransform;
        if (renderTransform.IsIdentity)
        {
            renderTransform = null;
        }

        VisualEdgeMode = EdgeMode;
        VisualOffset = new Vector2Double(finalRect.X, finalRect.Y);

        // This code clips to finalRect's size starting at (0,0), not at finalRect.X and
        // finalRect.Y, because the offset is applied separately through VisualOffset.
        Media.Geometry layoutClip = Clip;

        if (ClipToBounds)
        {
            RectDouble clipBounds = new (0, 0, finalRect.Width, finalRect.Height);

            // An empty Clip produces an empty visual clip no matter what the bounds are, so
            // nothing is drawn.
            if (layoutClip.IsEmpty)
            {
                VisualClip = Media.Geometry.Empty;
            }
            else if (layoutClip.IsInfinite)
            {
                if (VisualClip is RectangleGeometry clipRectGeometry &&
                    visualClipCachedTag == GetInternalTag(clipRectGeometry))
                {
                    clipRectGeometry.Rect = clipBounds;
                }
                else
                {
                    RectangleGeometry newClip = new (clipBounds);
                    SetInternalTag(newClip, visualClipCachedTag);
                    VisualClip = newClip;
                }
            }
            else
            {
                // Any other Clip is intersected with the bounds. When the current visual clip is
                // the tagged CombinedGeometry from an earlier arrange, its rectangle and its
                // second geometry are updated in place.
                if (VisualClip is CombinedGeometry clipCombinedGeometry &&
                    visualClipCachedTag == GetInternalTag(clipCombinedGeometry))
                {
                    ((RectangleGeometry)clipCombinedGeometry.Geometry1).Rect = clipBounds;
                    clipCombinedGeometry.Geometry2 = layoutClip;
                }
                else
                {
                    RectangleGeometry newClipBounds = new (clipBounds);
                    CombinedGeometry newClipCombined = new (GeometryCombineMode.Intersect, newClipBounds, layoutClip);
                    SetInternalTag(newClipCombined, visualClipCachedTag);
                    VisualClip = newClipCombined;
                }
            }
        }
        else
        {
            // Without ClipToBounds the Clip geometry itself is used, including Geometry.Infinite,
            // which is the default. Because it carries no tag, a later arrange replaces it rather
            // than changing it.
            VisualClip = layoutClip;
        }

        if (renderTransform is null || renderTransform.IsIdentity)
        {
            VisualTransform = null;
        }
        else
        {
            // A zero origin needs no translation, so the render transform is assigned directly and
            // no group is created.
            Point2Double origin = RenderTransformOrigin;
            if (origin.IsZero)
            {
                VisualTransform = renderTransform;
            }
            else
            {
                double x;
                double y;

                switch (RenderTransformOriginUnits)
                {
                    // Example: finalRect 200x100 with origin (0.5, 0.5) gives x = 100 and y = 50,
                    // so the transform pivots about the element's center.
                    case RenderTransformOriginUnits.Proportional:
                        x = finalRect.Width * origin.X;
                        y = finalRect.Height * origin.Y;
                        break;

                    case RenderTransformOriginUnits.Absolute:
                        x = origin.X;
                        y = origin.Y;
                        break;

                    default:
                        // A RenderTransformOriginUnits value other than the two handled cases
                        // throws instead of silently picking a pivot.
                        throw ExceptionUtil.InvalidEnumArgumentException(RenderTransformOriginUnits, "this.RenderTransformOriginUnits");
                }

                // The group is always translate(-x,-y), then the render transform, then
                // translate(x,y). That order moves the pivot to the origin, applies the transform
                // there, and moves it back. A tagged group from an earlier arrange is reused by
                // updating its two translations.
                if (VisualTransform is TransformGroup vtg &&
                    visualTransformGroupTag == GetInternalTag(vtg))
                {
                    TranslateTransform preTranslate = (TranslateTransform)vtg.Children[0];
                    preTranslate.X = -x;
                    preTranslate.Y = -y;

                    // The middle child is replaced only when a different transform instance is now
                    // set.
                    if (renderTransform != vtg.Children[1])
                    {
                        vtg.Children[1] = renderTransform;
                    }

                    TranslateTransform postTranslate = (TranslateTransform)vtg.Children[2];
                    postTranslate.X = x;
                    postTranslate.Y = y;
                }
                else
                {
                    // A new group is built the first time, or when VisualTransform holds an object
                    // that this code did not create. It is tagged so the next arrange can reuse
                    // it.
                    vtg = new();
                    SetInternalTag(vtg, visualTransformGroupTag);
                    vtg.Children.Add(new TranslateTransform(-x, -y));
                    vtg.Children.Add(renderTransform);
                    vtg.Children.Add(new TranslateTransform(x, y));
                    VisualTransform = vtg;
                }
            }
        }

        // A render is requested after every arrange, even when nothing changed.
        InvalidateRender();

        isArrangeValid = true;

        // The size-change hook fires only when the size really differs. The base hook re-runs
        // IsVisible coercion, which depends on the size through the ClipToBounds rule.
        if (oldSize != newSize)
        {
            OnRenderSizeChanged(oldSize, newSize);
        }
    }

    /// <summary>
    /// This follows the same transition rule as InvalidateMeasure: only a valid arrange, or an
    /// element that has never been arranged, raises ArrangeInvalidated and is queued, and only when
    /// no handler marks the event handled.
    /// </summary>
    public void InvalidateArrange()
    {
        VerifyAccess();

        if (isArrangeValid || !HasEverBeenArranged)
        {
            isArrangeValid = false;

            RoutedEventArgs args = new (ArrangeInvalidatedEvent, this);
            RaiseEvent(args);

            if (!args.Handled)
            {
                LayoutManager.EnqueueArrange(this);
            }
        }
    }
    #endregion

    #region RenderSize

    /// <summary>
    /// This is written only through the private setter during ArrangeCore. ArrangeCore reads the
    /// field directly to capture the old size.
    /// </summary>
    private SizeDouble renderSize = SizeDouble.Zero;

    public SizeDouble RenderSize 
    {
        get
        {
            VerifyAccess();
            return renderSize;
        }
        
        private set
        {
            VerifyAccess();

            if (value != renderSize)
            {
                renderSize = value;
            }
        }
    }

    /// <summary>
    /// An override that does not call base leaves IsVisible stale after a resize. For example, an
    /// element arranged from 0x0 to 50x50 with ClipToBounds set would stay not visible.
    /// </summary>
    protected virtual void OnRenderSizeChanged(SizeDouble oldValue, SizeDouble newValue)
    {
        CoerceValue(IsVisibleProperty);
    }
    #endregion

    #region HitTest
    /// <summary>
    /// The value is inherited and coerced against the parent like IsEnabled. It also marks hit
    /// testing as affected when it changes.
    /// </summary>
    public static readonly DependencyProperty IsHitTestVisibleProperty =
        FrameworkProperty.Register(
            nameof(IsHitTestVisible),
            typeof(bool),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                BooleanUtil.GetBoxed(true),
                FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsHitTest,
                (s, e) => ((UIElement)s).IsHitTestVisiblePropertyChanged(e),
                null,
                (dO, bV) => ((UIElement)dO).CoerceIsHitTestVisibleProperty(bV)));

    public bool IsHitTestVisible
    {
        get => (bool)GetValue(IsHitTestVisibleProperty);
        set => SetValue(IsHitTestVisibleProperty, BooleanUtil.GetBoxed(value));
    }

    private void IsHitTestVisiblePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        CoerceValue(IsVisibleProperty);
    }

    /// <summary>
    /// Parent-based coercion can only turn true into false. A base value of true under a parent
    /// that is not hit-test visible gives false; with no parent, the base value passes through.
    /// </summary>
    private object? CoerceIsHitTestVisibleProperty(object? baseValue)
    {
        bool isHitTestVisible = (bool)baseValue!;
        if (!isHitTestVisible)
        {
            return baseValue;
        }

        UIElement? parent = this.GetUIParent();
        if (parent is null)
        {
            return baseValue;
        }
        else if (!parent.IsHitTestVisible)
        {
            return BooleanUtil.GetBoxed(false);
        }
        else
        {
            return baseValue;
        }
    }

    /// <summary>
    /// An element that is not hit-test visible reports a miss before the base geometry test runs.
    /// Because the value is inherited and coerced, a parent that is not hit-test visible also makes
    /// its descendants miss.
    /// </summary>
    protected internal override bool HitTestLocal(Point2Double visualPt)
    {
        if (!IsHitTestVisible)
        {
            return false;
        }

        return base.HitTestLocal(visualPt);
    }

    #endregion

    #region Clip

    /// <summary>
    /// The default is Geometry.Infinite, which means no clipping of its own. An empty geometry
    /// makes IsVisible false and the visual clip empty.
    /// </summary>
    public static readonly DependencyProperty ClipProperty =
        FrameworkProperty.Register(
            nameof(Clip),
            typeof(Media.Geometry),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                Media.Geometry.Infinite,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                (s, e) => ((UIElement)s).ClipPropertyChanged(e),
                null,
                Media.Geometry.CoerceGeometryPropertyInfiniteCallback));

    public Media.Geometry Clip
    {
        get => (Media.Geometry)GetValue(ClipProperty);
        set => SetValue(ClipProperty, value);
    }

    private void ClipPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        CoerceValue(IsVisibleProperty);
    }

    #endregion

    #region ClipToBounds

    /// <summary>
    /// This defaults to true, so an element normally clips to its arranged size. Its change
    /// callback re-runs IsVisible coercion because the zero-area rule depends on it.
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
        get => (bool)GetValue(ClipToBoundsProperty);
        set => SetValue(ClipToBoundsProperty, BooleanUtil.GetBoxed(value));
    }

    private void ClipToBoundsPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        CoerceValue(IsVisibleProperty);
    }
    #endregion

    #region Opacity

    /// <summary>
    /// The value must pass the finite-value check, and it defaults to 1.0. It is not clamped, so a
    /// value above 1 or below 0 reaches VisualOpacity unchanged.
    /// </summary>
    public static readonly DependencyProperty OpacityProperty =
        FrameworkProperty.Register(
            nameof(Opacity),
            typeof(double),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                DoubleUtil.GetBoxed(1.0),
                (s, e) => ((UIElement)s).OpacityPropertyChanged(e)),
                ValidateValueCallbacks.DoubleIsFinite);

    public double Opacity
    {
        get => (double)GetValue(OpacityProperty);
        set => SetValue(OpacityProperty, DoubleUtil.GetBoxed(value));
    }

    private void OpacityPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        UpdateVisualOpacity();
        CoerceValue(IsVisibleProperty);
    }
    #endregion

    #region Visibility

    /// <summary>
    /// This defaults to Visible. Any other value makes IsVisible false, but only Hidden also zeroes
    /// VisualOpacity; see UpdateVisualOpacity.
    /// </summary>
    public static readonly DependencyProperty VisibilityProperty =
        FrameworkProperty.Register(
            nameof(Visibility),
            typeof(Visibility),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                EnumUtil.GetBoxed(Visibility.Visible),
                (s, e) => ((UIElement)s).VisibilityPropertyChanged(e)));

    public Visibility Visibility
    {
        get => (Visibility)GetValue(VisibilityProperty);
        set => SetValue(VisibilityProperty, EnumUtil.GetBoxed(value));
    }

    private void VisibilityPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        UpdateVisualOpacity();
        CoerceValue(IsVisibleProperty);
    }

    /// <summary>
    /// Hidden forces VisualOpacity to 0 while keeping the Opacity property value, so switching back
    /// to Visible restores it. Every other Visibility value passes Opacity through.
    /// </summary>
    private void UpdateVisualOpacity()
    {
        if (Visibility == Visibility.Hidden)
        {
            VisualOpacity = 0.0;
        }
        else
        {
            double opacity = Opacity;
            VisualOpacity = opacity;
        }
    }
    #endregion

    #region Routed Events and Event handlers

    /// <summary>
    /// Both fields are created lazily and set back to null when empty. The dictionary maps each
    /// routed event to one multicast delegate. The stack holds the arguments currently being
    /// dispatched on this element, and it grows when a handler raises another event on the same
    /// element.
    /// </summary>
    private Dictionary<RoutedEvent, Delegate>? routedEventHandlers;
    private Stack<RoutedEventArgs>? activeEvents;

    /// <summary>
    /// The handler's runtime type must equal the event's HandlerType exactly; a compatible but
    /// different delegate type is rejected. Adding the same handler twice combines it twice, so it
    /// runs twice per event.
    /// </summary>
    public void AddHandler(
        RoutedEvent routedEvent,
        Delegate handler)
    {
        VerifyAccess();
        Validate.Begin().IsNotNull(routedEvent, nameof(routedEvent)).IsNotNull(handler, nameof(handler)).Check();

        if (handler.GetType() != routedEvent.HandlerType)
        {
            throw new ArgumentException($"handler is not the correct type (routedEvent.HandlerType='{routedEvent.HandlerType}', eventHandler.GetType()='{handler.GetType()})");
        }

        routedEventHandlers ??= new Dictionary<RoutedEvent, Delegate>();

        // Delegate.Combine appends, so handlers run in the order they were added.
        if (routedEventHandlers.TryGetValue(routedEvent, out Delegate? existingHandler))
        {
            Delegate newHandler = Delegate.Combine(existingHandler, handler);
            routedEventHandlers[routedEvent] = newHandler;
        }
        else
        {
            routedEventHandlers.Add(routedEvent, handler);
        }
    }

    /// <summary>
    /// Delegate.Remove takes out the last matching occurrence. Removing a handler that was never
    /// added, or from an event with no handlers, changes nothing and does not throw.
    /// </summary>
    public void RemoveHandler(
        RoutedEvent routedEvent,
        Delegate handler)
    {
        Validate.Begin().IsNotNull(routedEvent, nameof(routedEvent)).IsNotNull(handler, nameof(handler)).Check();
        VerifyAccess();

        if (handler.GetType() != routedEvent.HandlerType)
        {
            throw new ArgumentException($"handler is not the correct type (routedEvent.HandlerType='{routedEvent.HandlerType}', eventHandler.GetType()='{handler.GetType()})");
        }

        if (routedEventHandlers is not null &&
            routedEventHandlers.TryGetValue(routedEvent, out Delegate? existingHandler))
        {
            Delegate? newHandler = Delegate.Remove(existingHandler, handler);
            if (newHandler is not null)
            {
                routedEventHandlers[routedEvent] = newHandler;
            }
            else
            {
                // When the last handler for an event is removed, the entry is deleted, and the
                // whole dictionary is released once no events remain.
                routedEventHandlers.Remove(routedEvent);
                if (!routedEventHandlers.Any())
                {
                    routedEventHandlers = null;
                }
            }
        }
    }

    /// <summary>
    /// Per-instance handlers run only when the event is not already handled. base.OnEvent is always
    /// called afterwards, including for handled events.
    /// </summary>
    protected sealed override void OnEvent(RoutedEventArgs e)
    {
        VerifyAccess();

        if (!e.Handled &&
            routedEventHandlers is not null &&
            routedEventHandlers.TryGetValue(e.RoutedEvent, out Delegate? handler))
        {
            activeEvents ??= new Stack<RoutedEventArgs>(1);
            activeEvents.Push(e);
            try
            {
                // The cached two-element array holds (sender, args) for DynamicInvoke. Every
                // delegate in the multicast chain runs, even if an earlier one marks the event
                // handled.
                var array = CacheHelpers.GetTwoObjectArray(this, e);
                _ = handler.DynamicInvoke(array);
                CacheHelpers.ReturnTwoObjectArray(array);
            }
            finally
            {
                // The pop is in a finally block so a throwing handler does not leave its arguments
                // on the stack.
                activeEvents.Pop();
            }

            // The stack is dropped only when the outermost dispatch finishes. Nested dispatches
            // leave entries for the outer events in place.
            if (activeEvents.Count == 0)
            {
                activeEvents = null;
            }
        }

        base.OnEvent(e);
    }

    /// <summary>
    /// This returns a snapshot array, which is empty when no dispatch is in progress on this
    /// element, so callers cannot change the stack.
    /// </summary>
    protected internal RoutedEventArgs[] GetActiveEvents()
    {
        VerifyAccess();

        if (activeEvents is null)
        {
            return Array.Empty<RoutedEventArgs>();
        }
        else
        {
            return activeEvents.ToArrayEx();
        }
    }
    #endregion

    #region CaptureMouse/ReleaseMouseCapture

    /// <summary>
    /// This returns false when the element is not attached to a presentation source, because then
    /// there is no mouse device. Otherwise it returns the device's own result.
    /// </summary>
    public bool CaptureMouse()
    {
        VerifyAccess();

        MouseDevice? mouseDevice = GetMouseDevice();
        if (mouseDevice is null)
        {
            return false;
        }

        return mouseDevice.Capture(this);
    }

    public void ReleaseMouseCapture()
    {
        VerifyAccess();

        MouseDevice? mouseDevice = GetMouseDevice();
        if (mouseDevice is null)
        {
            return;
        }

        // Capture is released only when this element holds it, so calling this does not take
        // capture away from another element.
        if (mouseDevice.Captured == this)
        {
            mouseDevice.Capture(null);
        }
    }

    /// <summary>
    /// Both device getters return null for an element that is not connected to a presentation
    /// source.
    /// </summary>
    protected MouseDevice? GetMouseDevice()
    {
        VerifyAccess();

        var presentationSource = PresentationSource.FromVisual(this);
        return presentationSource?.PrimaryMouseDevice;
    }

    protected KeyboardDevice? GetKeyboardDevice()
    {
        VerifyAccess();

        var presentationSource = PresentationSource.FromVisual(this);
        return presentationSource?.PrimaryKeyboardDevice;
    }
    #endregion

    #region Focus
    /// <summary>
    /// This returns true only when the keyboard device actually focuses this element. Otherwise, if
    /// the element is focusable and its focus scope has no recorded focused element, the element is
    /// recorded as that scope's focused element, but the method still returns false.
    /// </summary>
    public bool Focus()
    {
        VerifyAccess();

        KeyboardDevice? kd = GetKeyboardDevice();
        if (kd is not null && kd.Focus(this) == this)
        {
            return true;
        }

        if (Keyboard.IsFocusable(this))
        {
            UIElement? scope = FocusManager.GetFocusScope(this);
            if (scope is not null && FocusManager.GetFocusedElement(scope) is null)
            {
                FocusManager.SetFocusedElement(scope, this);
                return false;
            }
        }

        return false;
    }
    #endregion

    #region IsMouseCaptured

    /// <summary>
    /// This is set only by the capture bookkeeping handlers, and only when the capture event's
    /// source is this element.
    /// </summary>
    private static readonly DependencyPropertyKey IsMouseCapturedPropertyKey =
        FrameworkProperty.RegisterReadOnly(
            nameof(IsMouseCaptured),
            typeof(bool),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                BooleanUtil.GetBoxed(false)));

    public static readonly DependencyProperty IsMouseCapturedProperty =
        IsMouseCapturedPropertyKey.DependencyProperty;

    public bool IsMouseCaptured
    {
        get => (bool)GetValue(IsMouseCapturedProperty);
        private set => SetValue(IsMouseCapturedPropertyKey, value);
    }
    #endregion

    #region IsMouseCaptureWithin

    /// <summary>
    /// The counter goes up for each bubbling got-capture event that passes through this element and
    /// down for each lost-capture event. For example, when a child captures, its parent goes from 0
    /// to 1 and IsMouseCaptureWithin becomes true. The count depends on got and lost events
    /// arriving in pairs.
    /// </summary>
    private int subTreeMouseCaptureCount = 0;

    private static readonly DependencyPropertyKey IsMouseCaptureWithinPropertyKey =
        FrameworkProperty.RegisterReadOnly(
            nameof(IsMouseCaptureWithin),
            typeof(bool),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                BooleanUtil.GetBoxed(false),
                (s, e) => ((UIElement)s).IsMouseCaptureWithinPropertyChanged(e),
                null,
                (dO, bV) => ((UIElement)dO).CoerceIsMouseCaptureWithinProperty(bV)));

    public static readonly DependencyProperty IsMouseCaptureWithinProperty =
        IsMouseCaptureWithinPropertyKey.DependencyProperty;

    public bool IsMouseCaptureWithin => (bool)GetValue(IsMouseCaptureWithinProperty);

    private void IsMouseCaptureWithinPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        OnIsMouseCaptureWithinChanged(e);
    }

    protected virtual void OnIsMouseCaptureWithinChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// The base value is ignored. This property has no setter, so it changes only when the
    /// bookkeeping handlers call CoerceValue after changing the counter.
    /// </summary>
    private object? CoerceIsMouseCaptureWithinProperty(object? baseValue)
    {
        return BooleanUtil.GetBoxed(subTreeMouseCaptureCount > 0);
    }
    #endregion

    #region IsMouseOver

    /// <summary>
    /// This counts bubbling enter events minus bubbling leave events seen from this element and its
    /// descendants. IsMouseOver is true while the count is above zero.
    /// </summary>
    private int subTreeMouseEnterCount = 0;

    private static readonly DependencyPropertyKey IsMouseOverPropertyKey =
        FrameworkProperty.RegisterReadOnly(
            nameof(IsMouseOver),
            typeof(bool),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                BooleanUtil.GetBoxed(false),
                (s, e) => ((UIElement)s).IsMouseOverPropertyChanged(e),
                null,
                (dO, bV) => ((UIElement)dO).CoerceIsMouseOverProperty(bV)));

    public static readonly DependencyProperty IsMouseOverProperty =
        IsMouseOverPropertyKey.DependencyProperty;

    public bool IsMouseOver => (bool)GetValue(IsMouseOverProperty);

    protected virtual void OnIsMouseOverChanged(bool oldValue, bool newValue)
    {
    }

    private void IsMouseOverPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        OnIsMouseOverChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    /// <summary>
    /// The result comes only from the counter, the same way as for IsMouseCaptureWithin.
    /// </summary>
    private object? CoerceIsMouseOverProperty(object? baseValue)
    {
        return BooleanUtil.GetBoxed(subTreeMouseEnterCount > 0);
    }
    #endregion

    #region IsMouseDirectlyOver

    /// <summary>
    /// This is set by the enter and leave bookkeeping only when the event's source is this element,
    /// so it stays false while the pointer is over a descendant.
    /// </summary>
    private static readonly DependencyPropertyKey IsMouseDirectlyOverPropertyKey =
        FrameworkProperty.RegisterReadOnly(
            nameof(IsMouseDirectlyOver),
            typeof(bool),
            typeof(UIElement),
            new FrameworkPropertyMetadata(
                BooleanUtil.GetBoxed(false),
                (s, e) => ((UIElement)s).IsMouseDirectlyOverPropertyChanged(e)));

    public static readonly DependencyProperty IsMouseDirectlyOverProperty =
        IsMouseDirectlyOverPropertyKey.DependencyProperty;

    public bool IsMouseDirectlyOver
    {
        get => (bool)GetValue(IsMouseDirectlyOverProperty);

        private set => SetValue(IsMouseDirectlyOverPropertyKey, BooleanUtil.GetBoxed(value));
    }

    protected virtual void OnIsMouseDirectlyOverChanged(bool oldValue, bool newValue)
    {
    }

    private void IsMouseDirectlyOverPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        OnIsMouseDirectlyOverChanged((bool)e.OldValue, (bool)e.NewValue);
    }
    #endregion

    #region Focusable

    /// <summary>
    /// Elements are not focusable by default. A change is reported through the internal
    /// FocusableChanged event.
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
        get => (bool)GetValue(FocusableProperty);
        set => SetValue(FocusableProperty, BooleanUtil.GetBoxed(value));
    }

    internal event DependencyPropertyChangedEventHandler FocusableChanged;
    private void FocusablePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        FocusableChanged.Raise(this, e);
    }
    #endregion

    #region IsFocused

    /// <summary>
    /// This key is internal rather than private, so other code in the assembly can set IsFocused.
    /// The change callback then raises GotFocus or LostFocus.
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

    public bool IsFocused => (bool)GetValue(IsFocusedProperty);

    /// <summary>
    /// An override of OnGotFocus or OnLostFocus that does not call base stops the routed event from
    /// being raised.
    /// </summary>
    private void IsFocusedPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        if ((bool)e.NewValue)
        {
            OnGotFocus(new RoutedEventArgs(GotFocusEvent, this));
        }
        else
        {
            OnLostFocus(new RoutedEventArgs(LostFocusEvent, this));
        }
    }
    #endregion

    #region IsKeyboardFocused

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
        get => (bool)GetValue(IsKeyboardFocusedProperty);

        private set => SetValue(IsKeyboardFocusedPropertyKey, value);
    }

    protected virtual void OnIsKeyboardFocusedChanged(bool oldValue, bool newValue)
    {
    }

    private void IsKeyboardFocusedPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        OnIsKeyboardFocusedChanged((bool)e.OldValue, (bool)e.NewValue);
    }
    #endregion

    #region IsKeyboardFocusedWithin
    /// <summary>
    /// This counts got minus lost keyboard-focus events seen from this element and its descendants.
    /// IsKeyboardFocusedWithin is true while the count is above zero.
    /// </summary>
    private int subTreeIsKeyboardFocusedCount = 0;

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

    public bool IsKeyboardFocusedWithin => (bool)GetValue(IsKeyboardFocusedWithinProperty);

    protected virtual void OnIsKeyboardFocusedWithinChanged(bool oldValue, bool newValue)
    {
    }

    private void IsKeyboardFocusedWithinPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        OnIsKeyboardFocusedWithinChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    private object? CoerceIsKeyboardFocusedWithinProperty(object? baseValue)
    {
        return BooleanUtil.GetBoxed(subTreeIsKeyboardFocusedCount > 0);
    }
    #endregion

    #region Event override methods
    /// <summary>
    /// This attached property is used only through GetInternalTag and SetInternalTag, to mark the
    /// clip geometries and transform groups that ArrangeCore creates and may later change in place.
    /// </summary>
    private static readonly DependencyProperty InternalTagProperty =
        DependencyProperty.RegisterAttached(
            "InternalTag",
            typeof(object),
            typeof(UIElement),
            new PropertyMetadata(null));

    /// <summary>
    /// Every bubbling enter that reaches this element increments the counter, including enters that
    /// came from descendants. Only an enter whose source is this element sets IsMouseDirectlyOver.
    /// </summary>
    protected void OnMouseEnterBubbleAlways(MouseEventArgs e)
    {
        if (e.Source == this)
        {
            IsMouseDirectlyOver = true;
        }

        ++subTreeMouseEnterCount;
        CoerceValue(IsMouseOverProperty);
    }

    protected virtual void OnMouseEnter(MouseEventArgs e)
    {
    }

    #region Preview/Normal Mouse events

    protected virtual void OnPreviewMouseMove(MouseEventArgs e)
    {
    }

    protected virtual void OnMouseMove(MouseEventArgs e)
    {
    }

    protected virtual void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
    }

    protected virtual void OnMouseDown(MouseButtonEventArgs e)
    {
    }

    protected virtual void OnPreviewMouseUp(MouseButtonEventArgs e)
    {
    }

    protected virtual void OnMouseUp(MouseButtonEventArgs e)
    {
    }
    #endregion

    /// <summary>
    /// This mirrors the enter handler. The matching decrement only returns the counter to zero if
    /// each leave arrives after its enter.
    /// </summary>
    private void OnMouseLeaveBubbleAlways(MouseEventArgs e)
    {
        if (e.Source == this)
        {
            IsMouseDirectlyOver = false;
        }

        --subTreeMouseEnterCount;
        CoerceValue(IsMouseOverProperty);
    }

    protected virtual void OnMouseLeave(MouseEventArgs e)
    {
    }

    /// <summary>
    /// This is the same pattern for capture: IsMouseCaptured follows the source, and the subtree
    /// counter drives IsMouseCaptureWithin.
    /// </summary>
    private void OnGotMouseCaptureAlways(MouseEventArgs e)
    {
        if (e.Source == this)
        {
            IsMouseCaptured = true;
        }

        ++subTreeMouseCaptureCount;
        CoerceValue(IsMouseCaptureWithinProperty);
    }

    protected virtual void OnGotMouseCapture(MouseEventArgs e)
    {
    }

    private void OnLostMouseCaptureAlways(MouseEventArgs e)
    {
        if (e.Source == this)
        {
            IsMouseCaptured = false;
        }

        --subTreeMouseCaptureCount;
        CoerceValue(IsMouseCaptureWithinProperty);
    }

    protected virtual void OnLostMouseCapture(MouseEventArgs e)
    {
    }

    private void OnQueryCursorAlways(MouseEventArgs e)
    {
    }

    protected virtual void OnQueryCursor(QueryCursorEventArgs e)
    {
    }

    #region Preview/Normal Keyboard events

    private void OnPreviewLostKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
    {
    }

    /// <summary>
    /// When a focus scope itself is losing keyboard focus, this tries to move focus to the element
    /// the scope last recorded. The event is marked handled if focus landed on that element, or if
    /// focus moved away from the element that had it before the call.
    /// </summary>
    protected virtual void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        if (e.Source == this && FocusManager.GetIsFocusScope(this))
        {
            var keyboardDevice = GetKeyboardDevice();
            var element = FocusManager.GetFocusedElement(this);
            if (element is not null && element != this && Keyboard.IsFocusable(element))
            {
                var uielementOfFocus = keyboardDevice!.FocusedElement;
                element.Focus();
                if (keyboardDevice.FocusedElement == element || keyboardDevice.FocusedElement != uielementOfFocus)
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
    /// Loss is handled before gain here in the same way: the counter falls and
    /// IsKeyboardFocusedWithin is coerced again. IsKeyboardFocused is cleared only when the event's
    /// source is this element.
    /// </summary>
    private void OnLostKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
    {
        if (e.Source == this)
        {
            IsKeyboardFocused = false;
        }

        --subTreeIsKeyboardFocusedCount;
        CoerceValue(IsKeyboardFocusedWithinProperty);
    }

    protected virtual void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
    }

    /// <summary>
    /// This is the counterpart of the loss handler. The counter rises for focus gained by this
    /// element or by any descendant the event bubbles from.
    /// </summary>
    private void OnGotKeyboardFocusAlways(KeyboardFocusChangedEventArgs e)
    {
        if (e.Source == this)
        {
            IsKeyboardFocused = true;
        }

        ++subTreeIsKeyboardFocusedCount;
        CoerceValue(IsKeyboardFocusedWithinProperty);
    }

    protected virtual void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
    }
    #endregion

    #region Focus

    /// <summary>
    /// The default raises the routed event. An override that does not call base suppresses
    /// GotFocus, and LostFocus in the matching hook below.
    /// </summary>
    protected virtual void OnGotFocus(RoutedEventArgs e)
    {
        RaiseEvent(e);
    }

    protected virtual void OnLostFocus(RoutedEventArgs e)
    {
        RaiseEvent(e);
    }
    #endregion

    #region KeyDown/KeyUp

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
    #endregion
    #endregion

    #region InternalTag
    /// <summary>
    /// Tags are compared by reference against the static sentinels, so only this class can produce
    /// a matching tag.
    /// </summary>
    private static object? GetInternalTag(DependencyObject geometry)
    {
        return geometry.GetValue(InternalTagProperty);
    }

    private static void SetInternalTag(DependencyObject geometry, object? value)
    {
        geometry.SetValue(InternalTagProperty, value);
    }
    #endregion

    #region Events
    /// <summary>
    /// These fields hold the same RoutedEvent instances as Keyboard, Mouse and FocusManager, so a
    /// handler added under either name lands under the same dictionary key.
    /// </summary>
    public static readonly RoutedEvent PreviewLostKeyboardFocusEvent = Keyboard.PreviewLostKeyboardFocusEvent;
    public static readonly RoutedEvent LostKeyboardFocusEvent = Keyboard.LostKeyboardFocusEvent;
    public static readonly RoutedEvent PreviewGotKeyboardFocusEvent = Keyboard.PreviewGotKeyboardFocusEvent;
    public static readonly RoutedEvent GotKeyboardFocusEvent = Keyboard.GotKeyboardFocusEvent;
    public static readonly RoutedEvent PreviewKeyDownEvent = Keyboard.PreviewKeyDownEvent;
    public static readonly RoutedEvent KeyDownEvent = Keyboard.KeyDownEvent;
    public static readonly RoutedEvent PreviewKeyUpEvent = Keyboard.PreviewKeyUpEvent;
    public static readonly RoutedEvent KeyUpEvent = Keyboard.KeyUpEvent;
    public static readonly RoutedEvent GotFocusEvent = FocusManager.GotFocusEvent;
    public static readonly RoutedEvent LostFocusEvent = FocusManager.LostFocusEvent;
    public static readonly RoutedEvent MouseEnterEvent = Mouse.MouseEnterEvent;
    public static readonly RoutedEvent MouseMoveEvent = Mouse.MouseMoveEvent;
    public static readonly RoutedEvent PreviewMouseMoveEvent = Mouse.PreviewMouseMoveEvent;
    public static readonly RoutedEvent MouseDownEvent = Mouse.MouseDownEvent;
    public static readonly RoutedEvent PreviewMouseDownEvent = Mouse.PreviewMouseDownEvent;
    public static readonly RoutedEvent MouseUpEvent = Mouse.MouseUpEvent;
    public static readonly RoutedEvent PreviewMouseUpEvent = Mouse.PreviewMouseUpEvent;
    public static readonly RoutedEvent MouseLeaveEvent = Mouse.MouseLeaveEvent;
    public static readonly RoutedEvent GotMouseCaptureEvent = Mouse.GotMouseCaptureEvent;
    public static readonly RoutedEvent LostMouseCaptureEvent = Mouse.LostMouseCaptureEvent;
    public static readonly RoutedEvent QueryCursorEvent = Mouse.QueryCursorEvent;
    #endregion
}
