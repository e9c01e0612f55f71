/*
 * Registration helpers for visual properties forward every overload to HierarchicalProperty, and
 * the shorter overloads pass null for any missing metadata or validation callback.
 * VisualPropertyMetadata extends the hierarchical metadata with hit-test, placement and render
 * flags. Only the inheritance bit is handed to the base metadata, while the full flag set stays on
 * the instance. The VisualInvalidationFlags property turns those flags into the invalidation kinds
 * a property change implies.
 */
using PaintDotNet.ObjectModel;
using System;
using System.Windows;

namespace PaintDotNet.UI
{
    internal static class VisualProperty
    {
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            // Every overload in this class ends in one of the full HierarchicalProperty calls,
            // with null for whatever the caller left out.
            return Register(name, propertyType, ownerType, null, null);
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, VisualPropertyMetadata? metadata)
        {
            return Register(name, propertyType, ownerType, metadata, null);
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, VisualPropertyMetadata? metadata, ValidateValueCallback? validateValueCallback)
        {
            return HierarchicalProperty.Register(name, propertyType, ownerType, metadata, validateValueCallback);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type targetType, Type ownerType)
        {
            return RegisterAttached(name, propertyType, targetType, ownerType, null, null);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type targetType, Type ownerType, VisualPropertyMetadata? metadata)
        {
            return RegisterAttached(name, propertyType, targetType, ownerType, metadata, null);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type targetType, Type ownerType, VisualPropertyMetadata? metadata, ValidateValueCallback? validateValueCallback)
        {
            return HierarchicalProperty.RegisterAttached(name, propertyType, targetType, ownerType, metadata, validateValueCallback);
        }

        /// <summary>
        /// The read-only variants return a DependencyPropertyKey; code that holds the key can set
        /// the value.
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly(string name, Type propertyType, Type targetType, Type ownerType, VisualPropertyMetadata? metadata)
        {
            return RegisterAttachedReadOnly(name, propertyType, targetType, ownerType, metadata, null);
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(string name, Type propertyType, Type targetType, Type ownerType, VisualPropertyMetadata? metadata, ValidateValueCallback? validateValueCallback)
        {
            return HierarchicalProperty.RegisterAttachedReadOnly(name, propertyType, targetType, ownerType, metadata, validateValueCallback);
        }

        public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, VisualPropertyMetadata? metadata)
        {
            return RegisterReadOnly(name, propertyType, ownerType, metadata, null);
        }

        public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, VisualPropertyMetadata? metadata, ValidateValueCallback? validateValueCallback)
        {
            return HierarchicalProperty.RegisterReadOnly(name, propertyType, ownerType, metadata, validateValueCallback);
        }
    }

    internal class VisualPropertyMetadata
        : HierarchicalPropertyMetadata
    {
        /// <summary>
        /// Keeps the full option set. The constructors without flags leave it zero, so every
        /// Affects property then reads false.
        /// </summary>
        private readonly VisualPropertyMetadataOptions flags;

        /// <summary>
        /// Masks off everything but the bit equal to HierarchicalPropertyMetadataOptions.Inherits,
        /// so the base metadata sees only inheritance; all other bits are read only through
        /// this.flags.
        /// </summary>
        private static HierarchicalPropertyMetadataOptions GetHierarchicalPropertyMetadataOptions(VisualPropertyMetadataOptions flags)
        {
            return (HierarchicalPropertyMetadataOptions)(((int)flags) & (int)HierarchicalPropertyMetadataOptions.Inherits);
        }

        public VisualPropertyMetadata(object? defaultValue)
            : base(defaultValue)
        {
        }

        public VisualPropertyMetadata(object? defaultValue, VisualPropertyMetadataOptions flags)
            : base(defaultValue, GetHierarchicalPropertyMetadataOptions(flags))
        {
            this.flags = flags;
        }

        public VisualPropertyMetadata(object? defaultValue, PropertyChangedCallback? propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback)
        {
        }

        public VisualPropertyMetadata(object? defaultValue, VisualPropertyMetadataOptions flags, PropertyChangedCallback? propertyChangedCallback)
            : base(defaultValue, GetHierarchicalPropertyMetadataOptions(flags), propertyChangedCallback)
        {
            this.flags = flags;
        }

        public VisualPropertyMetadata(object? defaultValue, PropertyChangedCallback? propertyChangedCallback, SubPropertyChangedCallback? subPropertyChangedCallback, CoerceValueCallback? coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, subPropertyChangedCallback, coerceValueCallback)
        {
        }

        public VisualPropertyMetadata(object? defaultValue, VisualPropertyMetadataOptions flags, PropertyChangedCallback? propertyChangedCallback, SubPropertyChangedCallback? subPropertyChangedCallback, CoerceValueCallback? coerceValueCallback)
            : base(defaultValue, GetHierarchicalPropertyMetadataOptions(flags), propertyChangedCallback, subPropertyChangedCallback, coerceValueCallback)
        {
            this.flags = flags;
        }

        /// <summary>
        /// Each test is true only when every bit of that option is set in flags.
        /// </summary>
        public bool AffectsHitTest => (this.flags & VisualPropertyMetadataOptions.AffectsHitTest) == VisualPropertyMetadataOptions.AffectsHitTest;

        public bool AffectsPlacement => (this.flags & VisualPropertyMetadataOptions.AffectsPlacement) == VisualPropertyMetadataOptions.AffectsPlacement;

        public bool AffectsRender => (this.flags & VisualPropertyMetadataOptions.AffectsRender) == VisualPropertyMetadataOptions.AffectsRender;

        /// <summary>
        /// Maps each set option to its invalidation kind. For example, AffectsHitTest together with
        /// AffectsRender gives HitTest | Render, and no options gives None.
        /// </summary>
        internal VisualInvalidationFlags VisualInvalidationFlags
            => (AffectsHitTest ? VisualInvalidationFlags.HitTest : VisualInvalidationFlags.None)
             | (AffectsPlacement ? VisualInvalidationFlags.Placement : VisualInvalidationFlags.None)
             | (AffectsRender ? VisualInvalidationFlags.Render : VisualInvalidationFlags.None);
    }
}
