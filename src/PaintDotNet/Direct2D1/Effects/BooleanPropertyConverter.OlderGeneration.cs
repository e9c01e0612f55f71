/*
 * Converts bool effect properties through the storage's dedicated boolean getter and setter, and
 * exposes one shared instance.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class BooleanPropertyConverter
        : EffectPropertyConverter<bool>
    {
        public static EffectPropertyConverter<bool> Instance => instance;

        /// <summary>
        /// The constructor is private, so the static field below is the only instance. The base
        /// class records PropertyType.Bool.
        /// </summary>
        private BooleanPropertyConverter()
            : base(PropertyType.Bool)
        {
        }

        public override bool GetValue(IProperties storage, int index) => storage.GetValueBoolean(index);

        public override void SetValue(IProperties storage, int index, bool value) => storage.SetValueBoolean(index, value);

        private static readonly BooleanPropertyConverter instance = new();
    }
}
