/*
 * Mirrors Direct2D's simplification options by casting native constants: keep cubic curves and
 * lines, or flatten everything to lines.
 */
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

public enum GeometrySimplificationOption
{
    CubicsAndLines = (int)D2D1_GEOMETRY_SIMPLIFICATION_OPTION.D2D1_GEOMETRY_SIMPLIFICATION_OPTION_CUBICS_AND_LINES,
    Lines = (int)D2D1_GEOMETRY_SIMPLIFICATION_OPTION.D2D1_GEOMETRY_SIMPLIFICATION_OPTION_LINES,
}
