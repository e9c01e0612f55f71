/*
 * Names the two render modes an HDC text target supports.
 */
namespace PaintDotNet.SystemLayer.GdiText
{
    public enum HdcRenderMode
    {
        Specific,
        Ambient
    }
}
