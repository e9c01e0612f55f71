using PaintDotNet.UI.Media;

#nullable enable

namespace PaintDotNet.UI
{
    /// <summary>
    /// A simple collection class for <see cref="UIElement"/>.
    /// </summary>
    internal sealed class UIElementCollection
        : VisualCollectionBase<UIElement>
    {
        /// <summary>
        /// Passes the owning element to the base collection, so items added here become visual
        /// children of that parent.
        /// </summary>
        public UIElementCollection(UIElement parent)
            : base(parent)
        {
        }
    }
}
