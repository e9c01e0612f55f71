/*
 * Immutable, value-compared description of a font: family, em size and style flags. The internal
 * constructor checks through Validate that the family is non-null and the em size finite before
 * any property is set. Equals and GetHashCode both use exactly these three values, so equal fonts
 * hash alike.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Typography
{
    public sealed class Font
        : System.IEquatable<Font>
    {
        public FontFamily FontFamily {
            get;
            private set;
        }

        public double EmSize {
            get;
            private set;
        }

        public FontStyleFlags StyleFlags {
            get; 
            private set;
        }

        public override int GetHashCode()
        {
            int hashCode = HashCodeUtil.CombineHashCodes(
                this.FontFamily.GetHashCode(),
                this.EmSize.GetHashCode(),
                (int)this.StyleFlags);

            return hashCode;
        }

        public override bool Equals(object obj)
        {
            // A null or non-Font argument becomes null here and so compares unequal.
            var rhs = obj as Font;
            return Equals(rhs);
        }

        public bool Equals(Font other)
        {
            if (other == null)
            {
                return false;
            }

            // EmSize uses exact double equality, so 12.0 and 12.000001 count as different fonts.
            bool result =
                this.FontFamily == other.FontFamily &&
                this.EmSize == other.EmSize &&
                this.StyleFlags == other.StyleFlags;

            return result;
        }

        internal Font(FontFamily fontFamily, double emSize, FontStyleFlags styleFlags)
        {
            Validate.Begin()
                .IsNotNull(fontFamily, "fontFamily")
                .IsFinite(emSize, "emSize")
                .Check();

            this.FontFamily = fontFamily;
            this.EmSize = emSize;
            this.StyleFlags = styleFlags;
        }
    }
}
