/*
 * Bundles alignment, line breaking, ellipsis and prefix choices into one object. Every backing
 * field is readonly and is assigned only in the constructor, so an instance never changes after it
 * is built and the properties simply return what was passed in.
 */
namespace PaintDotNet.Typography
{
    public sealed class TextFormatSettings
    {
        private readonly HorizontalTextAlignment horizontalTextAlignment;
        public HorizontalTextAlignment HorizontalTextAlignment
        {
            get
            {
                return this.horizontalTextAlignment;
            }
        }

        private readonly LineBreaking lineBreaking;
        public LineBreaking LineBreaking
        {
            get
            {
                return this.lineBreaking;
            }
        }

        private readonly EllipsisStyle ellipsisStyle;
        public EllipsisStyle EllipsisStyle
        {
            get
            {
                return this.ellipsisStyle;
            }
        }

        private readonly PrefixStyle prefixStyle;
        public PrefixStyle PrefixStyle
        {
            get
            {
                return this.prefixStyle;
            }
        }

        /// <summary>
        /// The four values are stored exactly as given, with no validation, so an undefined enum
        /// value cast from an integer passes through unchanged.
        /// </summary>
        public TextFormatSettings(
            HorizontalTextAlignment horizontalTextAlignment,
            LineBreaking lineBreaking,
            EllipsisStyle ellipsisStyle,
            PrefixStyle prefixStyle)
        {
            this.horizontalTextAlignment = horizontalTextAlignment;
            this.lineBreaking = lineBreaking;
            this.ellipsisStyle = ellipsisStyle;
            this.prefixStyle = prefixStyle;
        }
    }
}
