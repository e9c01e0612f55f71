using PaintDotNet.ObjectModel;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI;
using DependencyProperty = System.Windows.DependencyProperty;

namespace PaintDotNet.Tools.FloodFill;

/// <summary>
/// The UI of a flood fill tool: each of its elements says which part of the tool it is through the
/// attached HandleType property; the canvas element itself is the Canvas part.
/// </summary>
internal abstract class FloodFillToolUIBase<TTool, TChanges>
    : ToolUICanvas<TTool, TChanges>
    where TTool : PresentationBasedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    public static readonly DependencyProperty HandleTypeProperty = BasicProperty.RegisterAttached(
        "HandleType",
        typeof(FloodFillToolHandleType),
        typeof(FloodFillToolUIBase<TTool, TChanges>),
        new BasicPropertyMetadata(FloodFillToolHandleType.None));

    public static FloodFillToolHandleType GetHandleType(UIElement element)
    {
        ArgumentNullException.ThrowIfNull(element);
        return (FloodFillToolHandleType)element.GetValue(HandleTypeProperty)!;
    }

    public static void SetHandleType(UIElement element, FloodFillToolHandleType value)
    {
        ArgumentNullException.ThrowIfNull(element);
        element.SetValue(HandleTypeProperty, value);
    }

    protected FloodFillToolUIBase()
    {
        SetHandleType(this, FloodFillToolHandleType.Canvas);
    }
}
