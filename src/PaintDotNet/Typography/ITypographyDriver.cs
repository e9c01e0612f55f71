/*
 * Factory tied to a typography service that creates font renderers, the settings they take, and
 * text render targets over an IBitmap.
 */
using System.Windows;
using PaintDotNet.Rendering;

namespace PaintDotNet.Typography
{
    public interface ITypographyDriver
    {
        ITypographyService TypographyService { get; }
        IFontRenderer CreateFontRenderer(Font font, IFontRendererSettings settings);
        IFontRendererSettings CreateFontRendererSettings(TextDisplayIntent intent, TextRenderMode renderMode);
        IBitmapTextRenderTarget CreateBitmapRenderTarget(IBitmap target);
    }
}
