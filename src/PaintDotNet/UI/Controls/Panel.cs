/*
 * A base layout container that turns measure and arrange invalidations raised by its own visual
 * children into a queued measure or arrange of the panel itself. The class handlers registered in
 * the static constructor see each of these invalidation events. When the event's source is a
 * UIElement the panel reports as a visual child, the panel enqueues itself with the LayoutManager,
 * marks the event handled and stops its route, then calls a virtual hook. The child collection is
 * created on first access. Every visual child change is forwarded to OnChildrenChanged, which by
 * default invalidates the added child's measure.
 */
using System.Linq;
using System.Windows;

namespace PaintDotNet.UI.Controls
{
    internal abstract class Panel
        : FrameworkElement
    {
        private UIElementCollection? children;

        /// <summary>
        /// Class handlers run for every Panel instance, so subclasses get child-invalidation
        /// handling without registering anything themselves.
        /// </summary>
        static Panel()
        {
            EventManager.RegisterClassHandler(
                typeof(Panel),
                MeasureInvalidatedEvent,
                new RoutedEventHandler(OnChildMeasureInvalidated));

            EventManager.RegisterClassHandler(
                typeof(Panel),
                ArrangeInvalidatedEvent,
                new RoutedEventHandler(OnChildArrangeInvalidated));
        }

        protected Panel()
            : base()
        {
        }

        private static void OnChildMeasureInvalidated(object? sender, RoutedEventArgs e)
        {
            var panel = (Panel)sender.NotNull();

            // Sources the panel does not report as a visual child fail this test and keep routing
            // unchanged.
            if (e.Source is UIElement child
                && panel.ContainsVisualChild(child))
            {
                // Inform layout manager
                LayoutManager.EnqueueMeasure(panel);

                // Stop from propagating up the tree
                e.Handled = true;
                // Stopping the route keeps ancestors from also handling this same invalidation.
                e.StopRouting();

                // Runs only after the panel is queued and the route is stopped; the default does
                // nothing.
                panel.OnChildMeasureInvalidated(child);
            }
        }

        protected virtual void OnChildMeasureInvalidated(UIElement child)
        {
        }

        private static void OnChildArrangeInvalidated(object? sender, RoutedEventArgs e)
        {
            var panel = (Panel)sender.NotNull();

            if (e.Source is UIElement child
                && panel.ContainsVisualChild(child))
            {
                // Inform layout manager
                LayoutManager.EnqueueArrange(panel);

                // Stop from propagating up the tree
                e.Handled = true;
                e.StopRouting();

                panel.OnChildArrangeInvalidated(child);
            }
        }

        protected virtual void OnChildArrangeInvalidated(UIElement child)
        {
        }

        public UIElementCollection Children
        {
            get
            {
                VerifyAccess();

                // The collection is created once, on first access, with this panel as its owner.
                if (this.children is null)
                {
                    this.children = new(this);
                }

                return this.children;
            }
        }

        protected override void OnVisualChildrenChanged(Visual? visualAdded, Visual? visualRemoved)
        {
            // The casts assume every visual child is a UIElement; any other Visual throws
            // InvalidCastException here, while null passes through.
            UIElement? uiElementAdded = (UIElement?)visualAdded;
            UIElement? uiElementRemoved = (UIElement?)visualRemoved;
            OnChildrenChanged(uiElementAdded, uiElementRemoved);

            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        protected virtual void OnChildrenChanged(UIElement? uiElementAdded, UIElement? uiElementRemoved)
        {
            // Only the added child is invalidated, so it is measured on the next pass; a removal
            // needs nothing by default.
            uiElementAdded?.InvalidateMeasure();
        }
    }
}
