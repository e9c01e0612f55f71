/*
 * Converts between a float rectangle and a Vector4 property that holds its left, top, right and
 * bottom edges in X, Y, Z and W order. Both directions do the arithmetic in double and narrow to
 * float at the end.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class RectFloatAsVector4FloatPropertyConverter : EffectPropertyConverter<Rendering.RectFloat>
    {
        public static EffectPropertyConverter<Rendering.RectFloat> Instance => instance;
        private static readonly RectFloatAsVector4FloatPropertyConverter instance = new();

        private RectFloatAsVector4FloatPropertyConverter()
            : base(PropertyType.Vector4)
        {
        }

        public override Rendering.RectFloat GetValue(IProperties storage, int index)
        {
            var vector4 = storage.GetValue<Rendering.Vector4Float>(index, PropertyType.Vector4);
            var rect = Rendering.RectDouble.FromEdges(vector4.X, vector4.Y, vector4.Z, vector4.W);
            return (Rendering.RectFloat)rect;
        }

        public override void SetValue(IProperties storage, int index, Rendering.RectFloat value)
        {
            var rectDouble = (Rendering.RectDouble)value;
            // The rectangle is widened to double to read its edges, then narrowed back to float
            // for storage.
            var vector4 = (Rendering.Vector4Float)new Rendering.Vector4Double(rectDouble.Left, rectDouble.Top, rectDouble.Right, rectDouble.Bottom);
            storage.SetValue(index, PropertyType.Vector4, vector4);
        }
    }
}
