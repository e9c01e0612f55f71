using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Input;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Connects a visual tree to the window that shows it: it owns the composition target whose
    /// root is the tree's root visual, hands out the input devices of that window, lays the root
    /// out at the window's size, and is the routed-event parent of the root visual. A subclass
    /// supplies the window side (its size, refresh rate, cursor, focus and devices).
    /// </summary>
    internal abstract class PresentationSource
        : BasicObject,
          IRoutedEventSink
    {
        /// <summary>
        /// Root visual to the source that shows it. A visual belongs to the source of the top of its
        /// parent chain.
        /// </summary>
        private static readonly ConditionalWeakTable<Visual, PresentationSource> rootVisualToSourceMap = new();

        /// <summary>
        /// Elements whose change of source is being watched, each with its handlers, the source it
        /// was last seen in, and the visuals of its parent chain that are listened to.
        /// </summary>
        private static readonly ConditionalWeakTable<UIElement, SourceWatch> sourceWatches = new();
        private static readonly List<WeakReference<UIElement>> watchedElements = new();

        public static readonly RoutedEvent PresentationSourceChangedEvent =
            RoutedEvent.Register(
                "PresentationSourceChanged",
                RoutingStrategy.Direct,
                typeof(ValueChangedRoutedEventHandler<PresentationSource?>),
                typeof(PresentationSource));

        /// <summary>
        /// The display's refresh rate, in Hz. LayoutManager coerces it before reading it, so the
        /// coercion asks the subclass for the rate of the display the window is on now.
        /// </summary>
        public static readonly DependencyProperty RefreshRateProperty = BasicProperty.Register(
            nameof(RefreshRate),
            typeof(double),
            typeof(PresentationSource),
            new BasicPropertyMetadata(
                DoubleUtil.GetBoxed(DefaultRefreshRate),
                null,
                null,
                (dO, bV) => ((PresentationSource)dO).CoerceRefreshRateProperty(bV)));

        /// <summary>
        /// Used when the display's refresh rate is not known.
        /// </summary>
        public const double DefaultRefreshRate = 60.0;

        public double RefreshRate => (double)this.GetValue(RefreshRateProperty)!;

        private object CoerceRefreshRateProperty(object baseValue)
        {
            int? refreshRate = this.GetRefreshRate();
            return refreshRate.HasValue && refreshRate.Value > 0
                ? DoubleUtil.GetBoxed(refreshRate.Value)
                : baseValue;
        }

        /// <summary>
        /// Null when the display refresh rate is not known.
        /// </summary>
        protected virtual int? GetRefreshRate()
        {
            return null;
        }

        protected PresentationSource()
        {
        }

        public abstract CompositionTarget CompositionTarget { get; }

        public abstract PointerDevice PrimaryPointerDevice { get; }

        public abstract KeyboardDevice PrimaryKeyboardDevice { get; }

        /// <summary>
        /// The size the root visual is laid out at.
        /// </summary>
        protected abstract SizeDouble GetRootSize();

        /// <summary>
        /// Asks the window for keyboard focus; false if it did not get it.
        /// </summary>
        public abstract bool RequestFocus();

        /// <summary>
        /// Shows the cursor on the window. Null shows the default arrow.
        /// </summary>
        protected abstract void OnSetCursor(Cursor? cursor);

        public Visual? RootVisual
        {
            get
            {
                this.VerifyAccess();
                return this.CompositionTarget.RootVisual;
            }

            set
            {
                this.VerifyAccess();

                var oldValue = this.CompositionTarget.RootVisual;
                if (object.ReferenceEquals(oldValue, value))
                {
                    return;
                }

                if (value is not null)
                {
                    if (value.VisualParent is not null)
                    {
                        throw new ArgumentException("the root visual must not have a parent");
                    }

                    if (rootVisualToSourceMap.TryGetValue(value, out var otherSource) && otherSource != this)
                    {
                        throw new ArgumentException("the visual is already the root of another PresentationSource");
                    }
                }

                if (oldValue is not null)
                {
                    rootVisualToSourceMap.Remove(oldValue);
                }

                this.CompositionTarget.RootVisual = value!;

                if (value is not null)
                {
                    rootVisualToSourceMap.AddOrUpdate(value, this);
                }

                // The whole old and new trees changed source; watched elements find out which.
                RefreshSourceWatches();

                if (value is UIElement)
                {
                    LayoutManager.EnqueueMeasure(this);
                }
            }
        }

        /// <summary>
        /// The source that shows the visual, or null if the top of its parent chain is not the root
        /// of any source.
        /// </summary>
        public static PresentationSource? FromVisual(Visual visual)
        {
            Validate.IsNotNull(visual, nameof(visual));

            var root = visual;
            for (var parent = root.VisualParent; parent is not null; parent = parent.VisualParent)
            {
                root = parent;
            }

            return rootVisualToSourceMap.TryGetValue(root, out var source) ? source : null;
        }

        /// <summary>
        /// Returns the visual under a point in the composition target's coordinates, or null.
        /// </summary>
        public Visual? HitTest(Point2Double targetPoint)
        {
            this.VerifyAccess();

            var rootVisual = this.RootVisual;
            if (rootVisual is null)
            {
                return null;
            }

            var rootPoint = this.CompositionTarget.GetMatrixToVisual(rootVisual).Transform(targetPoint);
            return rootVisual.HitTestRecursive(rootPoint);
        }

        /// <summary>
        /// Asks the element under the pointer (or the one holding capture) for its cursor through the
        /// QueryCursor event, and shows the answer.
        /// </summary>
        public void UpdateCursor()
        {
            this.VerifyAccess();

            var pointerDevice = this.PrimaryPointerDevice;
            var element = pointerDevice.Captured ?? pointerDevice.Target;
            Cursor? cursor = null;

            if (element is not null)
            {
                var e = new QueryCursorEventArgs(pointerDevice, PointerEvents.QueryCursorEvent, element);
                element.RaiseEvent(e);
                cursor = e.Cursor;
            }

            this.OnSetCursor(cursor);
        }

        #region Layout
        /// <summary>
        /// Measures the root element at the window's size.
        /// </summary>
        internal void Measure()
        {
            if (this.RootVisual is UIElement rootElement)
            {
                rootElement.Measure(this.GetRootSize());
                LayoutManager.EnqueueArrange(this);
            }
        }

        /// <summary>
        /// Gives the root element the whole window.
        /// </summary>
        internal void Arrange()
        {
            if (this.RootVisual is UIElement rootElement)
            {
                rootElement.Arrange(new RectDouble(Point2Double.Zero, this.GetRootSize()));
            }
        }

        /// <summary>
        /// The window's size changed, so the root is measured again.
        /// </summary>
        protected void InvalidateRootSize()
        {
            LayoutManager.EnqueueMeasure(this);
        }

        public event EventHandler? LayoutUpdated;

        protected virtual void OnLayoutUpdated()
        {
        }

        internal void NotifyLayoutUpdated()
        {
            this.OnLayoutUpdated();
            this.LayoutUpdated?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region IRoutedEventSink
        /// <summary>
        /// Events that bubble out of the root visual end here.
        /// </summary>
        IRoutedEventSink? IRoutedEventSink.RoutedEventParent => null;

        void IRoutedEventSink.ReceiveEvent(RoutedEventArgs e)
        {
            this.OnEvent(e);
        }

        protected virtual void OnEvent(RoutedEventArgs e)
        {
        }
        #endregion

        #region PresentationSourceChanged
        /// <summary>
        /// The handler is called, with the element as sender, each time the element is connected to
        /// or disconnected from a source, or moves from one to another.
        /// </summary>
        public static void AddPresentationSourceChangedHandler(UIElement element, ValueChangedRoutedEventHandler<PresentationSource?> handler)
        {
            Validate.Begin()
                .IsNotNull(element, nameof(element))
                .IsNotNull(handler, nameof(handler))
                .Check();

            element.VerifyAccess();

            if (!sourceWatches.TryGetValue(element, out var watch))
            {
                watch = new SourceWatch(element);
                sourceWatches.Add(element, watch);
                watchedElements.Add(new WeakReference<UIElement>(element));
            }

            watch.Handlers += handler;
        }

        public static void RemovePresentationSourceChangedHandler(UIElement element, ValueChangedRoutedEventHandler<PresentationSource?> handler)
        {
            Validate.Begin()
                .IsNotNull(element, nameof(element))
                .IsNotNull(handler, nameof(handler))
                .Check();

            element.VerifyAccess();

            if (sourceWatches.TryGetValue(element, out var watch))
            {
                watch.Handlers -= handler;

                if (watch.Handlers is null)
                {
                    watch.Detach();
                    sourceWatches.Remove(element);
                    watchedElements.RemoveAll(wr => !wr.TryGetTarget(out var e) || e == element);
                }
            }
        }

        private static void RefreshSourceWatches()
        {
            // Copied first: a handler may add or remove watches.
            foreach (var weakElement in watchedElements.ToArray())
            {
                if (weakElement.TryGetTarget(out var element) && sourceWatches.TryGetValue(element, out var watch))
                {
                    watch.Refresh();
                }
            }

            watchedElements.RemoveAll(wr => !wr.TryGetTarget(out _));
        }

        /// <summary>
        /// Listens to the parent changes of the element and of each of its ancestors, since any of
        /// them can connect or disconnect the element.
        /// </summary>
        private sealed class SourceWatch
        {
            private readonly WeakReference<UIElement> element;
            private readonly List<Visual> chain = new();
            private readonly EventHandler onVisualParentChanged;
            private PresentationSource? lastSource;

            public ValueChangedRoutedEventHandler<PresentationSource?>? Handlers;

            public SourceWatch(UIElement element)
            {
                this.element = new WeakReference<UIElement>(element);
                this.onVisualParentChanged = (s, e) => this.Refresh();
                this.lastSource = FromVisual(element);
                this.Attach(element);
            }

            private void Attach(Visual visual)
            {
                for (Visual? v = visual; v is not null; v = v.VisualParent)
                {
                    v.VisualParentChanged += this.onVisualParentChanged;
                    this.chain.Add(v);
                }
            }

            public void Detach()
            {
                foreach (var v in this.chain)
                {
                    v.VisualParentChanged -= this.onVisualParentChanged;
                }

                this.chain.Clear();
            }

            public void Refresh()
            {
                if (!this.element.TryGetTarget(out var element))
                {
                    this.Detach();
                    return;
                }

                this.Detach();
                this.Attach(element);

                var oldSource = this.lastSource;
                var newSource = FromVisual(element);
                if (!object.ReferenceEquals(oldSource, newSource))
                {
                    this.lastSource = newSource;
                    var e = new ValueChangedRoutedEventArgs<PresentationSource?>(PresentationSourceChangedEvent, element, oldSource, newSource);
                    this.Handlers?.Invoke(element, e);
                }
            }
        }
        #endregion
    }
}
