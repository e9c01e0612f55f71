/*
 * An attribute placed on a class that pairs a Property-derived type with a PropertyControlType,
 * plus an IsDefault flag. The constructor rejects any type that does not derive from Property.
 */
using PaintDotNet.PropertySystem;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Provides information about a Property to the IndirectUI system.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class PropertyControlInfoAttribute
        : Attribute
    {
        private readonly Type propertyType;
        private readonly PropertyControlType controlType;

        public Type PropertyType
        {
            get
            {
                return this.propertyType;
            }
        }

        public PropertyControlType ControlType
        {
            get
            {
                return this.controlType;
            }
        }

        private bool isDefault;

        public bool IsDefault
        {
            get
            {
                return this.isDefault;
            }

            set
            {
                this.isDefault = value;
            }
        }

        /// <summary>
        /// IsDefault is not a constructor parameter, so it is set as a named argument in the
        /// attribute usage and stays false otherwise.
        /// </summary>
        public PropertyControlInfoAttribute(
            Type propertyType,
            PropertyControlType controlType
            )
        {
            // IsAssignableFrom also accepts Property itself, so passing typeof(Property) passes
            // this check.
            if (!typeof(Property).IsAssignableFrom(propertyType))
            {
                throw new ArgumentException("propertyType must be a type that derives from Property");
            }

            this.propertyType = propertyType;
            this.controlType = controlType;
        }
    }
}
