/*
 * Keeps several same-typed properties in step while a Boolean switch says they are linked. It
 * watches value changes: a flip of the switch re-runs the start-up step, which copies the first
 * listed property's value to the rest when the link is on. A change to a listed property while
 * linked is copied to every other listed property, and a flag stops those copies being handled as
 * new changes.
 */
using System;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// While a Boolean property is true (or, with inverse, false), the listed properties are
    /// linked: a change to one of them is copied to the others (clamped to each one's range). When
    /// the link is turned on, the others take the first one's value.
    /// </summary>
    public sealed class LinkValuesBasedOnBooleanRule<TValue, TProperty>
        : PropertyCollectionRule
        where TProperty : Property<TValue>
    {
        private readonly string[] linkedPropertyNames;
        private readonly string sourceBooleanPropertyName;
        private readonly bool inverse;
        private bool isSyncing;

        public LinkValuesBasedOnBooleanRule(object[] linkedPropertyNames, object sourceBooleanPropertyName, bool inverse)
        {
            ArgumentNullException.ThrowIfNull(linkedPropertyNames);

            this.linkedPropertyNames = linkedPropertyNames.Select(GetName).ToArray();
            this.sourceBooleanPropertyName = GetName(sourceBooleanPropertyName);
            this.inverse = inverse;
        }

        /// <summary>
        /// XOR with inverse: a true switch links when inverse is false, and a false switch links
        /// when inverse is true.
        /// </summary>
        private bool IsLinked => ((BooleanProperty)this.Owner[(object)this.sourceBooleanPropertyName]).Value ^ this.inverse;

        protected override void OnInitialized()
        {
            if (this.IsLinked && this.linkedPropertyNames.Length > 0)
            {
                CopyToOthers((TProperty)this.Owner[(object)this.linkedPropertyNames[0]]);
            }
        }

        protected override void OnPropertyValueChangedCore(Property property)
        {
            if (this.isSyncing)
            {
                return;
            }

            // Turning the link off copies nothing; the values simply stop following each other.
            if (property.Name == this.sourceBooleanPropertyName)
            {
                OnInitialized();
            }
            else if (this.linkedPropertyNames.Contains(property.Name) && this.IsLinked)
            {
                CopyToOthers((TProperty)property);
            }
        }

        private void CopyToOthers(TProperty source)
        {
            // If a write below re-enters OnPropertyValueChangedCore, this flag makes it return at
            // once, so a change is not copied back and forth.
            this.isSyncing = true;

            try
            {
                foreach (string name in this.linkedPropertyNames)
                {
                    if (name != source.Name)
                    {
                        var other = (TProperty)this.Owner[(object)name];

                        using (other.InternalUseAsWritable())
                        {
                            other.Value = source.Value;
                        }
                    }
                }
            }
            finally
            {
                // Resetting in finally keeps the rule working after a failed cast or write.
                this.isSyncing = false;
            }
        }

        public override PropertyCollectionRule Clone()
        {
            // The stored names are passed back in, and the new rule starts with the syncing flag
            // cleared.
            return new LinkValuesBasedOnBooleanRule<TValue, TProperty>(this.linkedPropertyNames, this.sourceBooleanPropertyName, this.inverse);
        }
    }
}
