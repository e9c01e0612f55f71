/*
 * Supplies one shared converter that maps class-ID effect properties to EffectID values through
 * the blittable base converter; the private constructor means every caller goes through Instance.
 */
using System.Windows;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ClassIdPropertyConverter
        : BlitValuePropertyConverter<EffectID>
    {
        private static readonly ClassIdPropertyConverter instance = new ClassIdPropertyConverter();

        public static ClassIdPropertyConverter Instance
        {
            get
            {
                return instance;
            }
        }

        private ClassIdPropertyConverter()
            : base(PropertyType.Clsid)
        {
        }
    }
}
