using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Provides optional information about a property on a HierarchicalObject.
    /// </summary>
    internal class HierarchicalPropertyMetadata : BasicPropertyMetadata
    {
        /// <summary>
        /// Holds every option bit, including the hierarchical ones the base metadata does not
        /// understand; Inherits reads from here.
        /// </summary>
        private readonly HierarchicalPropertyMetadataOptions flags;

        /// <summary>
        /// Maps hierarchical options onto the base option set. The mask is zero, so no bit passes
        /// through and the base always receives the empty option value whatever flags are given.
        /// </summary>
        private static BasicPropertyMetadataOptions GetBasicPropertyMetadataOptions(HierarchicalPropertyMetadataOptions flags)
        {
            return (BasicPropertyMetadataOptions)((int)flags & 0);
        }

        /// <summary>
        /// Sets the default value of a dependency property.
        /// </summary>
        public HierarchicalPropertyMetadata(object defaultValue)
            : base(defaultValue)
        {
        }

        /// <summary>
        /// Sets the default value of a dependency property.
        /// </summary>
        public HierarchicalPropertyMetadata(object defaultValue, HierarchicalPropertyMetadataOptions flags)
            : base(defaultValue, GetBasicPropertyMetadataOptions(flags))
        {
            // Kept separately because the base constructor never sees these bits.
            this.flags = flags;
        }

        /// <summary>
        /// Sets the default value and property changed callback of a dependency property.
        /// </summary>
        public HierarchicalPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback)
        {
        }
        
        /// <summary>
        /// Sets the default value and property changed callback of a dependency property.
        /// </summary>
        public HierarchicalPropertyMetadata(object defaultValue, HierarchicalPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback)
            : base(defaultValue, GetBasicPropertyMetadataOptions(flags), propertyChangedCallback)
        {
            this.flags = flags;
        }

        /// <summary>
        /// Sets the default value, property changed callback, and subproperty changed callback of a dependency property.
        /// </summary>
        public HierarchicalPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, SubPropertyChangedCallback subPropertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, subPropertyChangedCallback: subPropertyChangedCallback, coerceValueCallback: coerceValueCallback)
        {
        }

        /// <summary>
        /// Sets the default value, property changed callback, and subproperty changed callback of a dependency property.
        /// </summary>
        public HierarchicalPropertyMetadata(object defaultValue, HierarchicalPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback, SubPropertyChangedCallback subPropertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, GetBasicPropertyMetadataOptions(flags), propertyChangedCallback: propertyChangedCallback, subPropertyChangedCallback: subPropertyChangedCallback, coerceValueCallback: coerceValueCallback)
        {
            this.flags = flags;
        }

        /// <summary>
        /// Gets whether or not the property's value can be inherited by children.
        /// </summary>
        public bool Inherits => (this.flags & HierarchicalPropertyMetadataOptions.Inherits) == HierarchicalPropertyMetadataOptions.Inherits;
    }
}
