/*
 * Tracks which element holds logical focus in each focus scope, storing it in an attached
 * FocusedElement property on the scope's root element. A focus scope here is a root visual hosted
 * by a PresentationSource, and an element's scope is found by taking its root visual. When the
 * property changes, the callback moves handlers and the IsFocused flag from the old element to the
 * new one. Those handlers clear the scope's entry again if the focused element stops being
 * focusable or leaves its presentation source. KeyboardDevice writes this property when it moves
 * keyboard focus and reads it back to restore focus when the keyboard enters again.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Linq;
using System.Windows;
using PaintDotNet.Collections;

namespace PaintDotNet.UI.Input
{
    internal static class FocusManager
    {
        /// <summary>
        /// Both of these routed events bubble from the target up through its ancestors.
        /// </summary>
        public static readonly RoutedEvent GotFocusEvent =
            RoutedEvent.Register(
                "GotFocus",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(FocusManager));

        public static readonly RoutedEvent LostFocusEvent =
            RoutedEvent.Register(
                "LostFocus",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(FocusManager));

        // this is needed in order for access by UIElement
        public static readonly DependencyProperty FocusedElementProperty =
            FrameworkProperty.RegisterAttached(
                "FocusedElement",
                typeof(UIElement),
                typeof(UIElement),
                typeof(FocusManager),
                new FrameworkPropertyMetadata(
                    null,
                    new PropertyChangedCallback(FocusedElementPropertyChanged)));

        /// <summary>
        /// An element can take focus only when it is both focusable and enabled; if either is
        /// false, this returns false.
        /// </summary>
        public static bool IsFocusable(UIElement element)
        {
            return element.Focusable && element.IsEnabled;
        }

        /// <summary>
        /// Returns the element's root visual as its scope, or null when that root is not a
        /// UIElement.
        /// </summary>
        public static UIElement GetFocusScope(UIElement element)
        {
            Validate.IsNotNull(element, nameof(element));

            return element.RootVisual() as UIElement;
        }

        internal static UIElement GetRootFocusScope(PresentationSource source)
        {
            Validate.IsNotNull(source, nameof(source));

            return source.RootVisual as UIElement;
        }

        /// <summary>
        /// Returns true only for an element that has no visual parent and is hosted by a
        /// PresentationSource; a detached element with no parent is not a scope.
        /// </summary>
        public static bool GetIsFocusScope(UIElement element)
        {
            Validate.IsNotNull(element, nameof(element));

            // We're a FocusScope if we're the root visual.
            DependencyObject visualParent = element.VisualParent;
            if (visualParent != null)
            {
                return false;
            }

            PresentationSource source = PresentationSource.FromVisual(element);
            if (source == null)
            {
                return false;
            }

            return true;
        }

        public static UIElement GetFocusedElement(UIElement focusScope)
        {
            return (UIElement)focusScope.GetValue(FocusManager.FocusedElementProperty);
        }

        public static void SetFocusedElement(UIElement focusScope, UIElement value)
        {
            focusScope.SetValue(FocusManager.FocusedElementProperty, value);
        }

        private static void FocusedElementPropertyChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)sender;

            // Writing null back re-enters this callback, which again takes this early return, so
            // no handlers are ever hooked on an element that is not a scope.
            if (!GetIsFocusScope(element))
            {
                // shortcut, this property can't do anything because we can't have a focused element
                SetFocusedElement(element, null);
                return;
            }

            // Clean up event handlers on old value
            UIElement oldValue = (UIElement)e.OldValue;
            // Unhooking the old element first keeps a stale element from clearing the scope later
            // through its Focusable or source notifications.
            if (oldValue != null)
            {
                PresentationSource.RemovePresentationSourceChangedHandler(
                    oldValue,
                    OnFocusedElementPresentationSourceChanged);

                oldValue.FocusableChanged -= OnFocusedElementFocusableChanged;

                // Clear IsFocused property
                oldValue.ClearValue(UIElement.IsFocusedPropertyKey);
            }

            UIElement newValue = (UIElement)e.NewValue;
            if (newValue != null)
            {
                // Only focusable elements may be stored; KeyboardDevice.Focus relies on this throw
                // happening before it updates its own FocusedElement.
                if (!newValue.Focusable)
                {
                    throw new InvalidOperationException(
                        "Focus was set to a UIElement with Focusable == false");
                }

                PresentationSource.AddPresentationSourceChangedHandler(
                    newValue,
                    OnFocusedElementPresentationSourceChanged);

                newValue.FocusableChanged += OnFocusedElementFocusableChanged;

                // Update IsFocused property
                newValue.SetValue(UIElement.IsFocusedPropertyKey, BooleanUtil.GetBoxed(true));
            }
        }

        // If the element we're focusing on is not Focusable clear out the FocusedElementProperty
        // This notification comes from UIElement.Focusable changing.
        private static void OnFocusedElementFocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to false matters; clearing the scope's value runs
            // FocusedElementPropertyChanged, which unhooks this handler and clears IsFocused.
            if (!(bool)e.NewValue)
            {
                UIElement element = (UIElement)sender;

                UIElement scope = GetFocusScope(element);
                if (scope != null && GetFocusedElement(scope) == element)
                {
                    scope.ClearValue(FocusedElementProperty);
                }
            }
        }

        private static void OnFocusedElementPresentationSourceChanged(object sender, ValueChangedRoutedEventArgs<PresentationSource> e)
        {
            UIElement element = (UIElement)sender;
            PresentationSource oldValue = e.OldValue;

            // The scope that recorded this element is the root of the old source, so the lookup is
            // done there; an element gaining its first source has nothing to clear.
            if (oldValue != null)
            {
                UIElement scope = GetRootFocusScope(oldValue);
                if (scope != null && GetFocusedElement(scope) == element)
                {
                    scope.ClearValue(FocusedElementProperty);
                }
            }
        }
    }
}
