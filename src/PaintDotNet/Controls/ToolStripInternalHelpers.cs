/*
 * Reaches into Windows Forms internals of ToolStrip and ToolStripDropDownMenu. Instance members
 * are called directly through unsafe accessors, while static methods of the nested ModalMenuFilter
 * type are found by reflection once, in static field initializers. MouseWheelScroll turns the
 * wheel direction into a clamped pixel distance, passes it to the menu's internal scroll routine
 * and then refreshes the scroll button positions. The three public wrappers invoke the reflected
 * static methods.
 */
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

#pragma warning disable WFDEV003 // Type or member is obsolete

internal static class ToolStripInternalHelpers
{
    private static readonly Type toolStripManagerType = typeof(ToolStripManager);
    /// <summary>
    /// Each method looked up below is a static, non-public member of this nested type.
    /// </summary>
    private static readonly Type modalMenuFilterType = toolStripManagerType.GetNestedType("ModalMenuFilter", BindingFlags.NonPublic).NotNull("toolStripManagerType.GetNestedType(\"ModalMenuFilter\", BindingFlags.NonPublic)");
    private static readonly MethodInfo removeActiveToolStripMethod = modalMenuFilterType.GetMethod("RemoveActiveToolStrip", BindingFlags.NonPublic | BindingFlags.Static).NotNull("modalMenuFilterType.GetMethod(\"RemoveActiveToolStrip\", BindingFlags.Static | BindingFlags.NonPublic)");
    private static readonly MethodInfo getActiveToolStripMethod = modalMenuFilterType.GetMethod("GetActiveToolStrip", BindingFlags.NonPublic | BindingFlags.Static).NotNull("modalMenuFilterType.GetMethod(\"GetActiveToolStrip\", BindingFlags.Static | BindingFlags.NonPublic)");
    private static readonly MethodInfo exitMenuModeMethod = modalMenuFilterType.GetMethod("ExitMenuMode", BindingFlags.NonPublic | BindingFlags.Static).NotNull("modalMenuFilterType.GetMethod(\"ExitMenuMode\", BindingFlags.Static | BindingFlags.NonPublic)");

    // ToolStripDropDown.ToolTip
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "get_ToolTip")]
    private static extern ToolTip get_ToolTip(ToolStrip toolStrip);

    /// <summary>Given a <see cref="ToolStrip"/>, gets the associated <see cref="ToolTip"/> instance.</summary>
    public static ToolTip GetToolTip(ToolStrip toolStrip)
    {
        return get_ToolTip(toolStrip);
    }

    // ToolStripDropDownMenu.ScrollInternal(int)
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "ScrollInternal")]
    private static extern void ScrollInternal(ToolStripDropDownMenu toolStripDropDownMenu, int delta);

    // ToolStripDropDownMenu.UpdateScrollButtonLocations()
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "UpdateScrollButtonLocations")]
    private static extern void UpdateScrollButtonLocations(ToolStripDropDownMenu toolStripDropDownMenu);

    /// <summary>A re-implementation of the internal logic in <see cref="ToolStripDropDownMenu"/> that scrolls using the mouse wheel.</summary>
    public static void MouseWheelScroll(ToolStripDropDownMenu toolStripDropDownMenu, int delta)
    {
        // Also guards the Items[0] and last-item lookups below, which would fail on an empty menu.
        if (delta == 0 || toolStripDropDownMenu.Items.Count == 0)
        {
            return;
        }

        Rectangle firstItemBounds = toolStripDropDownMenu.Items[0].Bounds;
        Rectangle lastItemBounds = toolStripDropDownMenu.Items[toolStripDropDownMenu.Items.Count - 1].Bounds;

        // If the first item is at the top and last item is at the bottom no need to scroll.
        if (firstItemBounds.Top == toolStripDropDownMenu.DisplayRectangle.Top
            && lastItemBounds.Bottom == toolStripDropDownMenu.DisplayRectangle.Bottom)
        {
            return;
        }

        // The per-wheel-click scroll distance is controlled by SystemInformation.MouseWheelScrollLines.
        delta = firstItemBounds.Height * SystemInformation.MouseWheelScrollLines * -Math.Sign(delta);
        if (delta < 0)
        {
            // If the first item's top is 40 px above the display top, the difference is -40, so
            // Max turns -60 into -40 and the list stops with that item at the top.
            delta = Math.Max(delta, firstItemBounds.Top - toolStripDropDownMenu.DisplayRectangle.Top);
        }
        else if (delta > 0)
        {
            // Likewise capped by how far the last item's bottom still reaches below the display
            // bottom.
            delta = Math.Min(delta, lastItemBounds.Bottom - toolStripDropDownMenu.DisplayRectangle.Bottom);
        }

        // After clamping, zero means the list is already at the edge in that direction.
        if (delta == 0)
        {
            return;
        }

        TryCallScrollInternal(toolStripDropDownMenu, delta);
    }

    private static void TryCallScrollInternal(ToolStripDropDownMenu toolStripDropDownMenu, int delta)
    {
        try
        {
            // ToolStripDropDownMenu.ScrollInternal
            ScrollInternal(toolStripDropDownMenu, delta);
            // Runs only when ScrollInternal returned without throwing.
            UpdateScrollButtonLocations(toolStripDropDownMenu);
        }
        catch (Exception ex)
        {
            // Ignore non-critical exceptions from this known internal framework issue.
            if (ExceptionUtil.IsCriticalException(ex))
            {
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }
    }

    public static void ToolStripManager_ModalMenuFilter_RemoveActiveToolStrip(ToolStrip toolStrip)
    {
        // A null target is passed because the method is static; the argument array holds the tool
        // strip.
        removeActiveToolStripMethod.Invoke(null, new object?[] { toolStrip });
    }

    public static ToolStrip? ToolStripManager_ModalMenuFilter_GetActiveToolStrip()
    {
        // The invoke result is cast to ToolStrip?, so a null return comes back as null.
        return (ToolStrip?)getActiveToolStripMethod.Invoke(null, []);
    }

    public static void ToolStripManager_ModalMenuFilter_ExitMenuMode()
    {
        exitMenuModeMethod.Invoke(null, []);
    }
}
