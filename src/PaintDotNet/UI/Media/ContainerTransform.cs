/*
 * Wraps another Transform so it can be switched off without removing it. Value returns the inner
 * transform's matrix while IsEnabled is true and identity otherwise. The inner Transform defaults
 * to Transform.Identity and passes through Transform.CoerceTransformPropertyCallback. IsEnabled
 * defaults to true. Both are dependency properties, so changing either one changes Value.
 */
using System.Windows;
using PaintDotNet.Rendering;
using PaintDotNet.UI.ObjectModel;

namespace PaintDotNet.UI.Media
{
    internal sealed class ContainerTransform
        : Transform
    {
        public static readonly DependencyProperty TransformProperty =
            DependencyProperty.Register(
                nameof(Transform),
                typeof(Transform),
                typeof(ContainerTransform),
                new PropertyMetadata(
                    Transform.Identity,
                    propertyChangedCallback: null,
                    Transform.CoerceTransformPropertyCallback));

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(
                nameof(IsEnabled),
                typeof(bool),
                typeof(ContainerTransform),
                new PropertyMetadata(true.GetBoxed()));
        
        public ContainerTransform()
        {
        }

        public ContainerTransform(Transform transform)
        {
            Transform = transform;
        }

        /// <summary>
        /// Freezable needs a fresh instance of the concrete type to copy property values into when
        /// cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ContainerTransform();
        }

        public override Matrix3x2Double Value
        {
            get
            {
                // When disabled, the inner transform is not read at all.
                if (!IsEnabled) {
                    return Matrix3x2Double.Identity;
                }

                return Transform.Value;
            }
        }

        public Transform Transform
        {
            get => GetValue(TransformProperty).NotNull().CastTo<Transform>();
            set => SetValue(TransformProperty, value.NotNull());
        }

        public bool IsEnabled
        {
            get => GetValue(IsEnabledProperty).NotNull().CastTo<bool>();
            set => SetValue(IsEnabledProperty, value.GetBoxed());
        }
    }
}
