/*
 * Read-only pair of display intent and render mode, created by ITypographyDriver.
 */
namespace PaintDotNet.Typography
{
    public interface IFontRendererSettings
    {
        TextDisplayIntent DisplayIntent { get; }
        TextRenderMode RenderMode { get; }
    }
}
