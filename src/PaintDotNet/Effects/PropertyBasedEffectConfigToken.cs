/*
 * Holds an effect's settings as a property collection that each token keeps as its own Clone() of
 * the collection it is given, whether built from a new collection or copied from another token.
 * Callers read properties by name, optionally cast to a requested subtype, and set values through
 * a method that reports a missing name or a read-only property as false instead of throwing.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace PaintDotNet.Effects
{
    public sealed class PropertyBasedEffectConfigToken
        : EffectConfigToken
    {
        private PropertyCollection properties;

        public PropertyBasedEffectConfigToken(PropertyCollection propertyCollection)
        {
            Validate.IsNotNull<PropertyCollection>(propertyCollection, nameof(propertyCollection));
            Initialize(propertyCollection);
        }

        private PropertyBasedEffectConfigToken(PropertyBasedEffectConfigToken cloneMe)
            : base(cloneMe)
        {
            Initialize(cloneMe.properties);
        }

        [MemberNotNull(nameof(properties))]
        private void Initialize(PropertyCollection propertyCollection)
        {
            // Both constructors route through here, so a token never holds the caller's collection
            // instance.
            properties = propertyCollection.Clone();
        }

        public override object Clone()
        {
            return new PropertyBasedEffectConfigToken(this);
        }

        public PropertyCollection Properties
        {
            get 
            {
                // Returns the token's own collection, so changes made through it alter this token
                // directly.
                return this.properties;
            }
        }

        public IEnumerable<string> PropertyNames
        {
            get
            {
                return this.properties.PropertyNames;
            }
        }

        public Property GetProperty(object propertyName)
        {
            return this.properties[propertyName];
        }

        public T GetProperty<T>(object propertyName)
            where T : Property
        {
            // Throws InvalidCastException when the named property is not a T.
            return (T)this.properties[propertyName];
        }

        public bool SetPropertyValue(object propertyName, object newValue)
        {
            try
            {
                this.properties[propertyName].Value = newValue;
            }

            catch (Exception ex)
            {
                // Only these two exceptions become false; any other exception is rethrown with its
                // stack intact.
                if ((ex is KeyNotFoundException) || 
                    (ex is ReadOnlyException))
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }

            return true;
        }
    }
}
