/*
 * Singleton marshaler for string properties that uses the storage's string getter and setter,
 * since string is a reference type and cannot meet the unmanaged constraint of the blit base.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class StringPropertyMarshaler
        : EffectPropertyMarshaler<string>
    {
        public static StringPropertyMarshaler Instance => instance;

        private StringPropertyMarshaler()
            : base(PropertyType.String)
        {
        }

        public override string GetValue(IProperties storage, int index)
        {
            return storage.GetValueString(index); 
        }

        public override void SetValue(IProperties storage, int index, string value)
        {
            storage.SetValueString(index, value);
        }

        private static readonly StringPropertyMarshaler instance = new StringPropertyMarshaler();
    }
}
