/*
 * Kinds of UI image resources: plain images or cursors.
 */
namespace PaintDotNet.Resources
{
    internal enum UIImageResourceType
    {
        Image,
        Cursor,
    }
}
