/*
 * A tool strip that skips items not marked as tab stops during arrow-key navigation, pads unpadded
 * items on high-DPI displays, and reloads its resources when the theme changes. A theme change
 * calls ReloadStaticResources, which runs the virtual hook and then the event, with layout
 * suspended around both. Horizontal wheel input arrives through the sink interface and is raised
 * as the MouseHWheel event. Subscribers to a protected event supply the app-model children.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Input;
using PaintDotNet.Primitives;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnToolStrip
        : ToolStripEx,
        IMouseHWheelSink,
        IOnThemeConfigChanged,
        IAppModelElement
    {
        public PdnToolStrip()
            : base()
        {
            ToolStripToolTipThemingHelper.Initialize(this);
        }

        public override ToolStripItem GetNextItem(ToolStripItem start, ArrowDirection direction)
        {
            // Keeps stepping while the item is a PdnToolStrip item with TabStop off. Plain
            // ToolStripItems and a null result both end the loop. Coming back around to start also
            // ends it, so a strip whose items are all non-tab-stops cannot loop forever.
            ToolStripItem item = start;
            do
            {
                item = base.GetNextItem(item, direction);
            }
            while (item is IPdnToolStripItem pdnItem && !pdnItem.TabStop && (item != start));

            return item;
        }

        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            // Only items with zero padding on every side are changed, so padding set explicitly is
            // kept. This applies only when one DIP maps to more than one pixel.
            if (e.Item is not null &&
                e.Item.Padding.Left == 0 &&
                e.Item.Padding.Top == 0 &&
                e.Item.Padding.Right == 0 &&
                e.Item.Padding.Bottom == 0 &&
                UIScaleFactor.Current.ConvertDipsToPixelsInt(1) > 1)
            {
                // Example at 200% scale: 1 DIP is 2 pixels, scaleFactor is 1, and each side gets 7
                // pixels of padding.
                double scaleFactor = UIScaleFactor.Current.ConvertDipsToPixels(1) - 1;
                int x = (int)(scaleFactor * 7);
                int y = (int)(scaleFactor * 7);
                e.Item.Padding = new Padding(x, y, x, y);
            }

            base.OnItemAdded(e);
        }

        public void ReloadStaticResources()
        {
            using var systraceEvent = Systrace.BeginEvent($"{nameof(PdnToolStrip)}::{nameof(ReloadStaticResources)}");
            this.VerifyThreadAccess();
            // Layout is suspended so changes made by the hook and the event handlers are batched.
            // It is resumed without forcing an immediate layout pass.
            SuspendLayout();
            OnReloadStaticResources();
            this.ReloadingStaticResources?.Invoke();
            ResumeLayout(false);
        }

        protected event Action ReloadingStaticResources;

        protected virtual void OnReloadStaticResources()
        {
        }

        public event EventHandler<MouseHWheelEventArgs> MouseHWheel;
        protected virtual void OnMouseHWheel(MouseHWheelEventArgs e)
        {
            EventHandlerExtensions.Raise(this.MouseHWheel, this, e);
        }
        void IMouseHWheelSink.OnMouseHWheel(MouseHWheelEventArgs e) => OnMouseHWheel(e);

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            ReloadStaticResources();
        }

        protected event Action<ICollection<object>> CollectingChildrenForThemeConfigThemed;

        IEnumerable<object> IAppModelElement.GetAppModelChildren()
        {
            // The pooled list is only rented when a handler is subscribed. It is returned after
            // the last child has been yielded.
            PooledArrayList<object>? children = null;
            if (this.CollectingChildrenForThemeConfigThemed is Action<ICollection<object>> collectingChildren)
            {
                children = PooledArrayList<object>.Get();
                collectingChildren(children);
            }

            if (children is not null)
            {
                foreach (object child in children)
                {
                    yield return child;
                }
            }

            children?.Dispose();
        }
    }
}
