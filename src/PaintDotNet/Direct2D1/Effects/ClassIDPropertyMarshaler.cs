/*
 * Singleton marshaler that moves an EffectID as a raw value tagged PropertyType.ClassId, with all
 * reading and writing inherited from the blit base.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ClassIDPropertyMarshaler
        : BlitValuePropertyMarshaler<EffectID>
    {
        public static ClassIDPropertyMarshaler Instance => instance;

        private ClassIDPropertyMarshaler()
            : base(PropertyType.ClassId)
        {
        }

        private static readonly ClassIDPropertyMarshaler instance = new ClassIDPropertyMarshaler();
    }
}
