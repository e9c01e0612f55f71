/*
 * A combined geometry whose combine mode is locked to Exclude. The overridden metadata makes
 * Exclude the default, and its change callback throws for any other mode, so both constructors and
 * clones stay in Exclude mode.
 */
using System.Windows;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;

namespace PaintDotNet.UI;

internal sealed class VisualClippingGeometry
    : CombinedGeometry
{
    static VisualClippingGeometry()
    {
        // Overriding only this type's metadata leaves other CombinedGeometry instances free to use
        // any mode.
        GeometryCombineModeProperty.OverrideMetadata(typeof(VisualClippingGeometry), new PropertyMetadata(EnumUtil.GetBoxed(GeometryCombineMode.Exclude), GeometryCombineModePropertyChanged));
    }

    public VisualClippingGeometry()
    {
        GeometryCombineMode = GeometryCombineMode.Exclude;
    }

    public VisualClippingGeometry(
        Geometry geometry1,
        Geometry geometry2)
        : base(geometry1, geometry2)
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        // Freezable cloning builds copies through this method, so clones keep this type and its
        // Exclude-only rule.
        return new VisualClippingGeometry();
    }

    private static void GeometryCombineModePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Setting Exclude again passes; any other mode throws.
        if ((GeometryCombineMode)e.NewValue != GeometryCombineMode.Exclude)
        {
            throw new InternalErrorException();
        }
    }
}
