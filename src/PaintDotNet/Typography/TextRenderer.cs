/*
 * Abstract base for text renderers. Subclasses supply font renderers and default settings for each
 * intent, while bitmap targets default to wrapping the bitmap in BitmapTextRenderTarget.
 */
namespace PaintDotNet.Typography
{
    public abstract class TextRenderer
    {
        public abstract IFontRenderer CreateFontRenderer(
            Font font,
            TextRendererSettings settings);

        protected abstract TextRendererSettings CreateDefaultRendererSettings(TextRenderIntent intent);

        public virtual IBitmapTextRenderTarget CreateBitmapRenderTarget(
            PaintDotNet.Rendering.IBitmap target)
        {
            return new BitmapTextRenderTarget(target);
        }

        /// <summary>
        /// Public entry point that forwards to the protected factory, so each call may return a new
        /// settings object.
        /// </summary>
        public TextRendererSettings GetDefaultRendererSettings(TextRenderIntent intent)
        {
            return this.CreateDefaultRendererSettings(intent);
        }
    }
}
