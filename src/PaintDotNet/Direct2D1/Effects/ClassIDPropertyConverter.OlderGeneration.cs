/*
 * Moves EffectID values as raw class-ID properties through the blit base, using one shared
 * instance created behind a private constructor.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ClassIDPropertyConverter
        : BlitValuePropertyConverter<EffectID>
    {
        public static ClassIDPropertyConverter Instance => instance;

        private ClassIDPropertyConverter()
            : base(PropertyType.Clsid)
        {
        }

        private static readonly ClassIDPropertyConverter instance = new();
    }
}
