/*
 * Binds the generic visual collection base to UIElement items and passes the owning parent element
 * on to the base.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.UI
{
    internal sealed class UIElementCollection
        : VisualCollectionBase<UIElement>
    {
        public UIElementCollection(UIElement parent)
            : base(parent)
        {
        }
    }
}
