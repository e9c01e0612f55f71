/*
 * Holds a renderer's anti-aliasing choice, which only the constructor can set.
 */
namespace PaintDotNet.Typography
{
    public class TextRendererSettings
    {
        public bool AntiAliasing
        {
            get;
            private set;
        }

        public TextRendererSettings(bool antiAliasing)
        {
            AntiAliasing = antiAliasing;
        }
    }
}
