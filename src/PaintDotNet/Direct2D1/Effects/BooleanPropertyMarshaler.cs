/*
 * Singleton marshaler for bool properties that goes through the storage's dedicated boolean getter
 * and setter rather than the generic value path.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class BooleanPropertyMarshaler : EffectPropertyMarshaler<bool>
    {
        public static BooleanPropertyMarshaler Instance => instance;

        private BooleanPropertyMarshaler()
            : base(PropertyType.Bool)
        {
        }

        public override bool GetValue(IProperties storage, int index)
        {
            return storage.GetValueBoolean(index);
        }

        public override void SetValue(IProperties storage, int index, bool value)
        {
            storage.SetValueBoolean(index, value);
        }

        /// <summary>
        /// Built once by the static initializer; with the constructor private, this is the only
        /// object of the type.
        /// </summary>
        private static readonly BooleanPropertyMarshaler instance = new BooleanPropertyMarshaler();
    }
}
