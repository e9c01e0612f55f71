/*
 * Size modes for a Direct2D picture box; Zoom is 4 and no member has the value 3.
 */
namespace PaintDotNet.Controls
{
    public enum Direct2DPictureBoxSizeMode
    {
        Normal,
        StretchBitmap,
        AutoSize,
        Zoom = 4,
    }
}
