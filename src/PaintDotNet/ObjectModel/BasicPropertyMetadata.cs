/*
 * Extends PropertyMetadata with an options value and an optional SubPropertyChangedCallback. Each
 * constructor passes the default value, change callback and coerce callback on to PropertyMetadata
 * and stores only the extras it takes; overloads without them leave the flags at their zero value
 * and the callback null.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal class BasicPropertyMetadata : PropertyMetadata
    {
        private readonly BasicPropertyMetadataOptions flags;
        /// <summary>
        /// When non-null, BasicObject subscribes to the property's Freezable values and calls this
        /// on their inner changes.
        /// </summary>
        private readonly SubPropertyChangedCallback? subPropertyChangedCallback;
        
        public BasicPropertyMetadata(object defaultValue)
            : base(defaultValue)
        {
        }

        public BasicPropertyMetadata(object defaultValue, BasicPropertyMetadataOptions flags)
            : base(defaultValue)
        {
            this.flags = flags;
        }

        public BasicPropertyMetadata(object defaultValue, PropertyChangedCallback? propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback)
        {
        }

        public BasicPropertyMetadata(object defaultValue, BasicPropertyMetadataOptions flags, PropertyChangedCallback? propertyChangedCallback)
            : base(defaultValue, propertyChangedCallback)
        {
            this.flags = flags;
        }

        public BasicPropertyMetadata(object defaultValue, PropertyChangedCallback? propertyChangedCallback, SubPropertyChangedCallback? subPropertyChangedCallback, CoerceValueCallback? coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.subPropertyChangedCallback = subPropertyChangedCallback;
        }

        public BasicPropertyMetadata(object defaultValue, BasicPropertyMetadataOptions flags, PropertyChangedCallback? propertyChangedCallback, SubPropertyChangedCallback? subPropertyChangedCallback, CoerceValueCallback? coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            this.flags = flags;
            this.subPropertyChangedCallback = subPropertyChangedCallback;
        }

        /// <summary>
        /// Read both when a value is assigned, to decide whether to subscribe, and when a change
        /// report arrives.
        /// </summary>
        public SubPropertyChangedCallback? SubPropertyChangedCallback => subPropertyChangedCallback;
    }
}
