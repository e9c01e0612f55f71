using PaintDotNet.ObjectModel;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI;
using DependencyProperty = System.Windows.DependencyProperty;

namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// The gradient tool's UI: each of its elements says which part of the tool it is through the
/// attached HandleType property; the canvas element itself is the Canvas part.
/// </summary>
internal sealed class GradientToolUI
    : ToolUICanvas<GradientTool, GradientToolChanges>
{
    public static readonly DependencyProperty HandleTypeProperty = BasicProperty.RegisterAttached(
        "HandleType",
        typeof(GradientToolHandleType),
        typeof(GradientToolUI),
        new BasicPropertyMetadata(GradientToolHandleType.None));

    public static GradientToolHandleType GetHandleType(UIElement element)
    {
        ArgumentNullException.ThrowIfNull(element);
        return (GradientToolHandleType)element.GetValue(HandleTypeProperty)!;
    }

    public static void SetHandleType(UIElement element, GradientToolHandleType value)
    {
        ArgumentNullException.ThrowIfNull(element);
        element.SetValue(HandleTypeProperty, value);
    }

    public GradientToolUI()
    {
        this.HandleType = GradientToolHandleType.Canvas;
    }

    /// <summary>
    /// This element's own part.
    /// </summary>
    public GradientToolHandleType HandleType
    {
        get => GetHandleType(this);
        set => SetHandleType(this, value);
    }
}
