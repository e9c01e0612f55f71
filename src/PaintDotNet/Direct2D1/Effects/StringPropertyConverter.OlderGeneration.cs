/*
 * A shared converter that stores strings through the null-terminated UTF-16 helpers of the
 * properties extensions, so an empty stored value reads back as an empty string.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class StringPropertyConverter : EffectPropertyConverter<string>
    {
        public static EffectPropertyConverter<string> Instance => instance;
        private static readonly StringPropertyConverter instance = new();

        private StringPropertyConverter()
            : base(PropertyType.String)
        {
        }

        public override string GetValue(IProperties storage, int index) => storage.GetValueString(index);

        public override void SetValue(IProperties storage, int index, string value) => storage.SetValueString(index, value);
    }
}
