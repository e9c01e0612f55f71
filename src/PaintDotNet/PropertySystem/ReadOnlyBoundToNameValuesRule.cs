/*
 * Sets a target property's read-only flag from a list of (name, value) pairs. The target is
 * read-only when at least one named property currently equals its paired value, XORed with
 * inverse. The check runs at start-up and whenever one of the named properties changes; other
 * changes are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// Makes the target property read-only while any listed property holds its listed value (each
    /// pair is a property name and a value); with inverse, while none does.
    /// </summary>
    public sealed class ReadOnlyBoundToNameValuesRule
        : PropertyCollectionRule
    {
        private readonly string targetPropertyName;
        private readonly bool inverse;
        private readonly (string Name, object? Value)[] nameValues;

        public ReadOnlyBoundToNameValuesRule(object targetPropertyName, bool inverse, IEnumerable<(object propertyName, object? value)> nameValues)
        {
            ArgumentNullException.ThrowIfNull(nameValues);

            this.targetPropertyName = GetName(targetPropertyName);
            this.inverse = inverse;
            // Each name goes through GetName once here; later lookups use the stored strings.
            this.nameValues = nameValues.Select(nv => (GetName(nv.propertyName), nv.value)).ToArray();
        }

        private ReadOnlyBoundToNameValuesRule(ReadOnlyBoundToNameValuesRule cloneMe)
        {
            this.targetPropertyName = cloneMe.targetPropertyName;
            this.inverse = cloneMe.inverse;
            // The array is shared with the copy; nothing in this class writes to it after
            // construction.
            this.nameValues = cloneMe.nameValues;
        }

        protected override void OnInitialized() => Sync();

        protected override void OnPropertyValueChangedCore(Property property)
        {
            foreach ((string name, object? _) in this.nameValues)
            {
                if (name == property.Name)
                {
                    Sync();
                    // Returning after the first hit means a name listed twice still triggers only
                    // one sync.
                    return;
                }
            }
        }

        private void Sync()
        {
            bool anyMatch = false;

            foreach ((string name, object? value) in this.nameValues)
            {
                // object.Equals treats two nulls as equal and compares boxed values by their own
                // Equals, so a boxed int 3 matches 3 but a long 3 does not.
                if (Equals(this.Owner[(object)name].Value, value))
                {
                    anyMatch = true;
                    break;
                }
            }

            this.Owner[(object)this.targetPropertyName].ReadOnly = anyMatch ^ this.inverse;
        }

        public override PropertyCollectionRule Clone() => new ReadOnlyBoundToNameValuesRule(this);
    }
}
