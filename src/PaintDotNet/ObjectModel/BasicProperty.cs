/*
 * Registers dependency properties whose metadata, when present, must be BasicPropertyMetadata, so
 * BasicObject can later find a SubPropertyChangedCallback on them. Each short overload fills the
 * missing metadata and validation callback with null and calls the longest overload of its kind,
 * which forwards unchanged to the matching DependencyProperty registration method. Read-only
 * variants return the DependencyPropertyKey: whoever holds it can set the value, while readers use
 * its DependencyProperty.
 */
using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class BasicProperty
    {
        /// <summary>
        /// With null metadata the framework supplies its default metadata, so the property has no
        /// sub-property callback.
        /// </summary>
        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType)
        {
            return Register(name, propertyType, ownerType, null);
        }

        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata)
        {
            return Register(name, propertyType, ownerType, metadata, null);
        }

        /// <summary>
        /// The validation callback is called for each value set, the default included, and a false
        /// result rejects the value.
        /// </summary>
        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata,
            ValidateValueCallback validateValueCallback)
        {
            // Registration throws if ownerType already has a property of this name, so each name
            // is registered once per owner.
            return DependencyProperty.Register(
                name,
                propertyType,
                ownerType,
                metadata,
                validateValueCallback);
        }

        /// <summary>
        /// Attached properties can be set on any DependencyObject, not only on instances of
        /// ownerType.
        /// </summary>
        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type ownerType)
        {
            return RegisterAttached(name, propertyType, ownerType, null);
        }

        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata)
        {
            return RegisterAttached(name, propertyType, ownerType, metadata, null);
        }

        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata,
            ValidateValueCallback validateValueCallback)
        {
            return DependencyProperty.RegisterAttached(
                name, 
                propertyType, 
                ownerType, 
                metadata, 
                validateValueCallback);
        }

        /// <summary>
        /// Setting a read-only property needs this key, as with
        /// DependencyObject2.SetValue(DependencyPropertyKey, object).
        /// </summary>
        public static DependencyPropertyKey RegisterAttachedReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata)
        {
            return RegisterAttachedReadOnly(
                name, 
                propertyType, 
                ownerType, 
                metadata, 
                null);
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata,
            ValidateValueCallback validateValueCallback)
        {
            return DependencyProperty.RegisterAttachedReadOnly(
                name, 
                propertyType, 
                ownerType, 
                metadata, 
                validateValueCallback);
        }

        public static DependencyPropertyKey RegisterReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata)
        {
            return RegisterReadOnly(
                name, 
                propertyType, 
                ownerType, 
                metadata, 
                null);
        }

        public static DependencyPropertyKey RegisterReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            BasicPropertyMetadata? metadata,
            ValidateValueCallback validateValueCallback)
        {
            return DependencyProperty.RegisterReadOnly(
                name, 
                propertyType, 
                ownerType, 
                metadata, 
                validateValueCallback);
        }
    }
}
