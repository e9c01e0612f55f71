/*
 * Registers framework-level dependency properties by forwarding each call unchanged to the
 * matching VisualProperty method. Metadata parameters are typed as FrameworkPropertyMetadata, so
 * properties registered this way with metadata can carry the AffectsMeasure and AffectsArrange
 * flags that FrameworkElement checks.
 */
using System;
using System.Windows;

namespace PaintDotNet.UI
{
    /// <summary>
    /// FrameworkProperty is a conceptual class. The <see cref="Register(string, Type, Type)"/>,
    /// methods simply wrap <see cref="VisualProperty.Register(string, Type, Type)"/>.
    /// </summary>
    internal static class FrameworkProperty
    {
        /// <summary>
        /// No metadata is supplied, so a property registered through this overload carries no
        /// layout flags and invalidates neither measure nor arrange in FrameworkElement.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return VisualProperty.Register(name, propertyType, ownerType);
        }

        /// <summary>
        /// The metadata is passed to VisualProperty as its base type. Its layout flags survive only
        /// on the object itself, where FrameworkElement reads them back through
        /// TryGetPropertyMetadata.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            return VisualProperty.Register(name, propertyType, ownerType, metadata);
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata, ValidateValueCallback validateValueCallback)
        {
            return VisualProperty.Register(name, propertyType, ownerType, metadata, validateValueCallback);
        }

        /// <summary>
        /// Attached variants take a targetType in addition to the owner, and the arguments are
        /// passed through in the same order.
        /// </summary>
        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type targetType, Type ownerType)
        {
            return VisualProperty.RegisterAttached(name, propertyType, targetType, ownerType);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type targetType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            return VisualProperty.RegisterAttached(name, propertyType, targetType, ownerType, metadata);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type targetType, Type ownerType, FrameworkPropertyMetadata metadata, ValidateValueCallback validateValueCallback)
        {
            return VisualProperty.RegisterAttached(name, propertyType, targetType, ownerType, metadata, validateValueCallback);
        }

        /// <summary>
        /// Read-only variants return the key. The declaring class keeps the key private to keep
        /// writes to itself, as FrameworkElement does for IsLoaded and ActualSize.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly(string name, Type propertyType, Type targetType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            return VisualProperty.RegisterAttachedReadOnly(name, propertyType, targetType, ownerType, metadata);
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(string name, Type propertyType, Type targetType, Type ownerType, FrameworkPropertyMetadata metadata, ValidateValueCallback validateValueCallback)
        {
            return VisualProperty.RegisterAttachedReadOnly(name, propertyType, targetType, ownerType, metadata, validateValueCallback);
        }

        public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            return VisualProperty.RegisterReadOnly(name, propertyType, ownerType, metadata);
        }

        public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata, ValidateValueCallback validateValueCallback)
        {
            return VisualProperty.RegisterReadOnly(name, propertyType, ownerType, metadata, validateValueCallback);
        }
    }
}
