/*
 * Reads and writes IColorContext object-reference properties. All behavior comes from
 * ObjectRefPropertyConverter with PropertyType.ColorContext, and one instance is shared.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ColorContextPropertyConverter
        : ObjectRefPropertyConverter<IColorContext>
    {
        public static EffectPropertyConverter<IColorContext> Instance => instance;

        private ColorContextPropertyConverter()
            : base(PropertyType.ColorContext)
        {
        }

        private static readonly ColorContextPropertyConverter instance = new();
    }
}
