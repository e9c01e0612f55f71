using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Called when something inside the value of <paramref name="property"/> changed (a mutable
    /// Freezable value raised Changed), while the property still holds the same object.
    /// </summary>
    internal delegate void SubPropertyChangedCallback(DependencyObject d, DependencyProperty property);
}
