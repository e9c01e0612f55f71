/*
 * Render modes a settings object can carry: default, aliased, antialiased or ClearType.
 */
namespace PaintDotNet.Typography
{
    public enum TextRenderMode
    {
        Default,
        Aliased,
        Antialiased,
        ClearType,
    }
}
