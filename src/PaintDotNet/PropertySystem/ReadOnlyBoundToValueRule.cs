/*
 * Makes a target property read-only according to whether a typed source property's value is in a
 * fixed set of values, XORed with inverse. The set is copied on construction and checked with the
 * type's default equality comparer. The check is re-run at start-up and on each change of the
 * source property.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// Makes the target property read-only while the source property's value is one of the given
    /// values (or, with inverse, while it is none of them).
    /// </summary>
    public sealed class ReadOnlyBoundToValueRule<TValue, TProperty>
        : PropertyCollectionRule
        where TProperty : Property<TValue>
    {
        private readonly string targetPropertyName;
        private readonly string sourcePropertyName;
        private readonly TValue[] values;
        private readonly bool inverse;

        public ReadOnlyBoundToValueRule(object targetPropertyName, object sourcePropertyName, TValue value, bool inverse)
            : this(targetPropertyName, sourcePropertyName, new[] { value }, inverse)
        {
        }

        public ReadOnlyBoundToValueRule(object targetPropertyName, object sourcePropertyName, TValue[] values, bool inverse)
        {
            ArgumentNullException.ThrowIfNull(values);

            this.targetPropertyName = GetName(targetPropertyName);
            this.sourcePropertyName = GetName(sourcePropertyName);
            // Copying the array keeps later changes to the caller's array from altering the rule.
            this.values = (TValue[])values.Clone();
            this.inverse = inverse;
        }

        protected override void OnInitialized() => Sync();

        protected override void OnPropertyValueChangedCore(Property property)
        {
            if (property.Name == this.sourcePropertyName)
            {
                Sync();
            }
        }

        private void Sync()
        {
            var source = (TProperty)this.Owner[(object)this.sourcePropertyName];
            // An empty set never matches, so the target's read-only flag is then just inverse.
            bool matches = this.values.Contains(source.Value, EqualityComparer<TValue>.Default);
            this.Owner[(object)this.targetPropertyName].ReadOnly = matches ^ this.inverse;
        }

        public override PropertyCollectionRule Clone()
        {
            // The constructor copies this.values again, so the two rules share no array.
            return new ReadOnlyBoundToValueRule<TValue, TProperty>(this.targetPropertyName, this.sourcePropertyName, this.values, this.inverse);
        }
    }
}
