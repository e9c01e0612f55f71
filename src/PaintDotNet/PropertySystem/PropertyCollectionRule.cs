using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A rule between the properties of a collection. A collection clones each rule it is given
    /// and binds the clone to itself through Initialize, so one rule object can serve many
    /// collections.
    /// </summary>
    public abstract class PropertyCollectionRule
        : ICloneable
    {
        private PropertyCollection? owner;

        protected PropertyCollection Owner => this.owner ?? throw new InvalidOperationException("The rule is not bound to a collection");

        protected PropertyCollectionRule()
        {
        }

        /// <summary>
        /// Binds the rule to its collection and applies it once to the current values.
        /// </summary>
        internal void Initialize(PropertyCollection owner)
        {
            if (this.owner is not null)
            {
                throw new InvalidOperationException("The rule is already bound to a collection");
            }

            this.owner = owner;
            OnInitialized();
        }

        protected abstract void OnInitialized();

        internal void OnPropertyValueChanged(Property property) => OnPropertyValueChangedCore(property);

        /// <summary>
        /// Called for every value change of every property in the collection.
        /// </summary>
        protected abstract void OnPropertyValueChangedCore(Property property);

        /// <summary>
        /// A copy of the rule's settings, not yet bound to a collection.
        /// </summary>
        public abstract PropertyCollectionRule Clone();

        object ICloneable.Clone() => Clone();

        protected static string GetName(object propertyName)
        {
            ArgumentNullException.ThrowIfNull(propertyName);
            return propertyName as string ?? propertyName.ToString()!;
        }
    }
}
