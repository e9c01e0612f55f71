/*
 * Lays out a button within its parent. It first snaps the horizontal edges as requested, then
 * resizes the button according to the chosen auto-size strategy.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet
{
    internal static class LayoutUtility
    {
        public static void PerformAutoLayout(
            ButtonBase button,
            AutoSizeStrategy autoSizeLayoutStrategy,
            EdgeSnapOptions edgeSnapOptions)
        {
            Control? parent = button.Parent;

            EdgeSnapOptions horizontalMask = EdgeSnapOptions.SnapLeftEdgeToContainerLeftEdge | EdgeSnapOptions.SnapRightEdgeToContainerRightEdge;
            // Only the two horizontal snap flags are allowed. Passing neither is valid, but any
            // other bit throws.
            if ((edgeSnapOptions & horizontalMask) != edgeSnapOptions)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(edgeSnapOptions, nameof(edgeSnapOptions));
            }

            bool snapLeftEdge = (edgeSnapOptions & EdgeSnapOptions.SnapLeftEdgeToContainerLeftEdge) != 0;
            bool snapRightEdge = (edgeSnapOptions & EdgeSnapOptions.SnapRightEdgeToContainerRightEdge) != 0;

            // Keeps the right edge fixed while moving the left edge to 0. For example, Left 10
            // with Width 50 becomes Left 0 with Width 60.
            if (snapLeftEdge)
            {
                int oldLeft = button.Left;
                button.Left = 0;
                button.Width += oldLeft;
            }

            // This runs after the left snap, so with both flags set the button spans the parent's
            // full width.
            if (parent != null && snapRightEdge)
            {
                button.Width = parent.Width - button.Left;
            }

            switch (autoSizeLayoutStrategy)
            {
                case AutoSizeStrategy.None:
                    return;

                case AutoSizeStrategy.ExpandHeightToContentAndKeepWidth:
                    // Returns early to avoid dividing by zero in the line count below.
                    if (button.Width == 0)
                    {
                        return;
                    }

                    Size perferredSize = button.GetPreferredSize(new Size(button.Width, 1));
                    // The preferred width is padded by 10% using integer math. A preferred size of
                    // 150x20 gives 165.
                    Size extendedSize = new Size((perferredSize.Width * 11) / 10, perferredSize.Height);
                    int verticalPad = extendedSize.Height;
                    // This is a ceiling division. With a width of 100, (165 + 99) / 100 = 2 lines,
                    // so the height becomes 20 * 2 = 40.
                    int computedLines = (extendedSize.Width + button.Width - 1) / button.Width;
                    button.Height = verticalPad * computedLines;
                    break;

                case AutoSizeStrategy.AutoHeightAndExpandWidthToContent:
                    button.Size = button.GetPreferredSize(new Size(0, 0));
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(autoSizeLayoutStrategy, nameof(autoSizeLayoutStrategy));
            }
        }
    }
}
