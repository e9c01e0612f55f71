/*
 * These extension methods walk up from a UIElement to find an ancestor UIElement, optionally of a
 * given type and matching a predicate. Each typed overload narrows down to the untyped predicate
 * overload, which validates its arguments and hands off to TryFindVisualAncestor. GetUIParent asks
 * for the nearest UIElement ancestor with no extra filter.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Windows;

namespace PaintDotNet.UI
{
    internal static class UIElementExtensions
    {
        public static UIElement GetUIParent(
            this UIElement element)
        {
            return element.TryFindVisualAncestor<UIElement>();
        }

        public static TElement? TryFindUIAncestor<TElement>(
            this UIElement element)
            where TElement : UIElement
        {
            // The always-true predicate means the type test inside the next overload decides on
            // its own which ancestor matches.
            return element.TryFindUIAncestor<TElement>(
                e => true);
        }

        public static TElement? TryFindUIAncestor<TElement>(
            this UIElement element,
            Func<TElement, bool> predicate)
            where TElement : UIElement
        {
            Validate.Begin()
                .IsNotNull(element)
                .IsNotNull(predicate)
                .Check();

            // The type test is folded into the caller's predicate, so that predicate only ever
            // sees TElement instances. The cast back is sound because any match has already passed
            // the is-check.
            return (TElement?)element.TryFindUIAncestor(
                e => e is TElement te && predicate(te));
        }

        public static UIElement? TryFindUIAncestor(
            this UIElement element,
            Func<UIElement, bool> predicate)
        {
            Validate.Begin()
                .IsNotNull(element)
                .IsNotNull(predicate)
                .Check();

            return element.TryFindVisualAncestor(
                predicate);
        }
    }
}
