using System;
using System.Windows;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.UI.Media.Effects
{
    /// <summary>
    /// Copies the value of one effect property of <paramref name="effect"/> onto its Direct2D
    /// effect, whenever that effect is created or updated.
    /// </summary>
    public delegate void ApplyEffectPropertyCallback(
        Effect effect,
        IServiceProvider services,
        IDeviceEffect d2dEffect,
        DependencyProperty property,
        object? value);

    /// <summary>
    /// Metadata of a property registered through EffectProperty: besides the default value and
    /// the change callback, the callback that Effect runs to apply the value to the Direct2D
    /// effect. A property without one is not applied.
    /// </summary>
    public sealed class EffectPropertyMetadata
        : PropertyMetadata
    {
        public EffectPropertyMetadata(
            object? defaultValue,
            ApplyEffectPropertyCallback? applyEffectPropertyCallback)
            : base(defaultValue)
        {
            this.ApplyEffectPropertyCallback = applyEffectPropertyCallback;
        }

        public EffectPropertyMetadata(
            object? defaultValue,
            PropertyChangedCallback? propertyChangedCallback,
            ApplyEffectPropertyCallback? applyEffectPropertyCallback)
            : base(defaultValue, propertyChangedCallback)
        {
            this.ApplyEffectPropertyCallback = applyEffectPropertyCallback;
        }

        public ApplyEffectPropertyCallback? ApplyEffectPropertyCallback { get; }
    }
}
