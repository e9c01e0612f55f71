/*
 * A menu item with 2-DIP padding on every side. Its submenus open slightly closer to the parent
 * menu, and it lazily holds a collection of text formatting extents.
 */
using PaintDotNet.UI.Media;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnToolStripMenuItem
        : ToolStripMenuItem,
          IPdnToolStripItemWithFormattingExtents,
          IIsDisposed
    {
        public PdnToolStripMenuItem()
        {
            int itemPadding = UIScaleFactor.Current.ConvertDipsToPixelsInt(2);
            this.Padding = new Padding(itemPadding, itemPadding, itemPadding, itemPadding);
        }

        protected override Point DropDownLocation
        {
            get
            {
                if (this.IsOnDropDown)
                {
                    Point newLocation = base.DropDownLocation;

                    // This applies only to items inside a drop-down whose submenu opens to the
                    // right. The submenu is moved left by the item's horizontal padding and up 2
                    // pixels. Top-level items and other directions keep the base location.
                    int fudgeX = this.Padding.Horizontal;
                    int fudgeY = 2;

                    switch (this.DropDownDirection)
                    {
                        case ToolStripDropDownDirection.Right:
                            newLocation.X -= fudgeX;
                            newLocation.Y -= fudgeY;
                            break;
                    }

                    return newLocation;
                }
                else
                {
                    return base.DropDownLocation;
                }
            }
        }

        private TextFormattingExtentCollection? textFormattingExtents;
        /// <summary>
        /// The collection is created on first read, so merely reading this property allocates it.
        /// </summary>
        public TextFormattingExtentCollection TextFormattingExtents
        {
            get
            {
                if (this.textFormattingExtents is null)
                {
                    this.textFormattingExtents = new TextFormattingExtentCollection();
                }

                return this.textFormattingExtents;
            }
        }

        public bool HasTextFormattingExtents
        {
            get
            {
                // When the collection was never created, the null-conditional comparison yields
                // false. This lets callers check for extents without triggering the allocation.
                return this.textFormattingExtents?.Count > 0;
            }
        }

        bool IIsDisposed.IsDisposed => this.IsDisposed;
    }
}
