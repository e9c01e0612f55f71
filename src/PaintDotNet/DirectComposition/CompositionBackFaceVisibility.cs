/*
 * Back-face visibility for a visual; Inherit is -1, below the zero-based members.
 */
namespace PaintDotNet.DirectComposition
{
    internal enum CompositionBackFaceVisibility
        : int
    {
        Visible = 0,
        Hidden = 1,
        Inherit = -1,
    }
}
