using System.Windows.Forms;

namespace PaintDotNet.AppModel;

internal static class AppModelTreeExtensions
{
    /// <summary>
    /// Makes shadowChild a child of the control in the AppModelTree (it is reached by the tree's
    /// walks and broadcasts, and lives as long as the control); see AppModelTree.AddShadowChild.
    /// </summary>
    public static void AddShadowChild(this Control control, object shadowChild)
    {
        AppModelTree.AddShadowChild(control, shadowChild);
    }
}
