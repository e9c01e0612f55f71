namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Extensions to <see cref="IRenderTarget"/> is for simplifying calls to <see cref="IRenderTarget.EndDraw"/>
    /// and <see cref="IDrawingContext.Flush"/>.
    /// </summary>
    public static class RenderTargetExtensions
    {
        /// <summary>
        /// Discards both tags the underlying EndDraw reports through out parameters, for callers
        /// that have no use for them.
        /// </summary>
        public static void EndDraw(this IRenderTarget renderTarget)
        {
            Tag tag1;
            Tag tag2;
            renderTarget.EndDraw(out tag1, out tag2);
        }

        public static void Flush(this IRenderTarget renderTarget)
        {
            // As with EndDraw, the two out tags are received and then dropped.
            Tag tag1;
            Tag tag2;
            renderTarget.Flush(out tag1, out tag2);
        }
    }
}
