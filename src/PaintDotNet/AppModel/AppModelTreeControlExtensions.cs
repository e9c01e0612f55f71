using System.Collections.Generic;
using System.Windows.Forms;

namespace PaintDotNet.AppModel;

internal static class AppModelTreeControlExtensions
{
    /// <summary>
    /// The control's application model tree (its child controls and shadow children), breadth
    /// first, through <see cref="AppModelTree.EnumerateTreeBreadthFirst"/>.
    /// </summary>
    public static IEnumerable<object> EnumerateTreeBreadthFirst(this Control control, bool includeElement = true)
    {
        return AppModelTree.EnumerateTreeBreadthFirst(control, includeElement);
    }
}
