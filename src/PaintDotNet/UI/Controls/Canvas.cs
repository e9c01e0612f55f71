/*
 * Lays out children at absolute positions. The static constructor registers the attached Left and
 * Top properties: doubles that default to 0 and are flagged AffectsArrange. MeasureOverride then
 * measures every child with infinite space, and ArrangeOverride places each child at its Left/Top
 * offset with its DesiredSize. Arrange reads DesiredSize, so it depends on the measure pass having
 * run first.
 */
using PaintDotNet.Rendering;
using PaintDotNet.UI;
using System.Windows;
using System.Windows.Controls;
using PaintDotNet.Collections;

namespace PaintDotNet.UI.Controls
{
    /// <summary>
    /// Places each child at its attached Left and Top at the child's desired size. Finalsize does
    /// not constrain children.
    /// </summary>
    internal class Canvas
        : Panel
    {
        static Canvas()
        {
            // The properties are registered as attached on UIElement, so any child can carry its
            // own offset. The Canvas type is the owner.
            LeftProperty = FrameworkProperty.RegisterAttached(
                "Left",
                typeof(double),
                typeof(UIElement),
                typeof(Canvas),
                new FrameworkPropertyMetadata(DoubleUtil.GetBoxed(0d), FrameworkPropertyMetadataOptions.AffectsArrange));

            TopProperty = FrameworkProperty.RegisterAttached(
                "Top",
                typeof(double),
                typeof(UIElement),
                typeof(Canvas),
                new FrameworkPropertyMetadata(DoubleUtil.GetBoxed(0d), FrameworkPropertyMetadataOptions.AffectsArrange));

            // Children may be drawn outside the canvas bounds by default.
            UIElement.ClipToBoundsProperty.OverrideMetadata(typeof(Canvas), new FrameworkPropertyMetadata(BooleanUtil.GetBoxed(false)));
        }

        protected override SizeDouble MeasureOverride(SizeDouble constraintSize)
        {
            foreach (UIElement child in this.Children)
            {
                // Null entries are skipped here and in ArrangeOverride, so both passes see the
                // same set of children.
                if (child is not null)
                {
                    // Children are measured unconstrained, so DesiredSize is their natural size
                    // whatever the canvas size is.
                    child.Measure(SizeDouble.PositiveInfinity);
                }
            }

            return base.MeasureOverride(constraintSize);
        }

        protected override SizeDouble ArrangeOverride(SizeDouble finalSize)
        {
            foreach (UIElement child in this.Children)
            {
                if (child is not null)
                {
                    // An element that never had SetLeft or SetTop called reads the default 0, so
                    // it sits at the canvas's top-left corner.
                    double x = GetLeft(child);
                    double y = GetTop(child);
                    var ds = child.DesiredSize;
                    // For example, Left 10, Top 20 and DesiredSize 50x30 give the rect (10, 20,
                    // 50, 30), whatever finalSize is.
                    var childRect = new RectDouble(x, y, ds.Width, ds.Height);
                    child.Arrange(childRect);
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        public static double GetLeft(UIElement element)
        {
            // The default and SetLeft both store a boxed double, so the cast unboxes a double.
            return (double)element.GetValue(LeftProperty).NotNull();
        }

        public static void SetLeft(UIElement element, double value)
        {
            element.SetValue(LeftProperty, DoubleUtil.GetBoxed(value));
        }

        public static double GetTop(UIElement element)
        {
            return (double)element.GetValue(TopProperty).NotNull();
        }

        public static void SetTop(UIElement element, double value)
        {
            element.SetValue(TopProperty, DoubleUtil.GetBoxed(value));
        }

        public static readonly DependencyProperty LeftProperty;

        public static readonly DependencyProperty TopProperty;
    }
}
