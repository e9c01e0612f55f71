using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;

#nullable enable

namespace PaintDotNet.UI
{
    /// <summary>
    /// Extension methods for <see cref="UIElement"/>.
    /// </summary>
    internal static class UIElementExtensions
    {
        public static UIElement? GetUIParent(this UIElement element)
        {
            // Walks the visual parent chain, so non-UIElement visuals in between are skipped
            // rather than ending the search.
            return element.TryFindVisualAncestor<UIElement>();
        }

        /// <summary>
        /// Finds the first ancestor (i.e. traverses via <see cref="Visual.VisualParent"/>) that is
        /// also a <typeparamref name="TElement"/>.
        /// </summary>
        /// <typeparam name="TElement">The element type that must be matched.</typeparam>
        /// <param name="element">The element to start walking up the tree from.</param>
        public static TElement? TryFindUIAncestor<TElement>(this UIElement element)
            where TElement : UIElement
        {
            // The always-true predicate makes this match the nearest ancestor of type TElement.
            return TryFindUIAncestor<TElement>(element, e => true);
        }

        /// <summary>
        /// Finds the first ancestor (i.e. traverses via <see cref="Visual.VisualParent"/>) that is
        /// also a <typeparamref name="TElement"/> and matches the given element predicate.
        /// </summary>
        /// <typeparam name="TElement">The element type that must be matched.</typeparam>
        /// <param name="element">The element to start walking up the tree from.</param>
        /// <param name="predicate">An additional function to run on each potential match.</param>
        public static TElement? TryFindUIAncestor<TElement>(this UIElement element, Func<TElement, bool> predicate)
            where TElement : UIElement
        {
            Validate.Begin()
                .IsNotNull(element, nameof(element))
                .IsNotNull(predicate, nameof(predicate))
                .Check();

            // The type test runs before the predicate, so the predicate only ever sees TElement
            // instances; the cast cannot fail because only matching elements are returned.
            return (TElement?)TryFindUIAncestor(element, e => e is TElement te && predicate(te));
        }

        /// <summary>
        /// Finds the first ancestor (i.e. traverses via <see cref="Visual.VisualParent"/>) that
        /// matches the given function.
        /// </summary>
        /// <param name="element">The element to start walking up the tree from.</param>
        /// <param name="predicate">The function to run on each potential match.</param>
        public static UIElement? TryFindUIAncestor(this UIElement element, Func<UIElement, bool> predicate)
        {
            Validate.Begin()
                .IsNotNull(element, nameof(element))
                .IsNotNull(predicate, nameof(predicate))
                .Check();

            return element.TryFindVisualAncestor(predicate);
        }
    }
}
