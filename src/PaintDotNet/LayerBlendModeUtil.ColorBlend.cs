using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The float-opacity blend operator that the older copy of this class adds (that copy is left
/// out as a repeat; this is its one member the fuller copy lacks).
/// </summary>
partial class LayerBlendModeUtil
{
    internal static ColorBlendOperator CreateColorBlendOperator(LayerBlendMode blendMode, float opacity = 1.0f)
    {
        // LayerBlendMode and ColorBlendMode share numeric values; full strength is 1.0.
        return ((ColorBlendMode)blendMode).CreateBlendOperator(opacity);
    }
}
