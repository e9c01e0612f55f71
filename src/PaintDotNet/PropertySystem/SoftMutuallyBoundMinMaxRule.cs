using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// Keeps one property's value at or below another's: when the lower one is raised above the
    /// upper one, the upper one follows it up, and when the upper one is lowered below the lower
    /// one, the lower one follows it down (instead of refusing the edit).
    /// </summary>
    public sealed class SoftMutuallyBoundMinMaxRule<TValue, TProperty>
        : PropertyCollectionRule
        where TValue : IComparable<TValue>
        where TProperty : Property<TValue>
    {
        private readonly string minPropertyName;
        private readonly string maxPropertyName;

        public SoftMutuallyBoundMinMaxRule(object minPropertyName, object maxPropertyName)
        {
            this.minPropertyName = GetName(minPropertyName);
            this.maxPropertyName = GetName(maxPropertyName);
        }

        protected override void OnInitialized()
        {
            // Starting values out of order are settled by raising the upper one.
            Sync(this.minPropertyName);
        }

        protected override void OnPropertyValueChangedCore(Property property)
        {
            if (property.Name == this.minPropertyName || property.Name == this.maxPropertyName)
            {
                Sync(property.Name);
            }
        }

        private void Sync(string changedName)
        {
            var minProperty = (TProperty)this.Owner[(object)this.minPropertyName];
            var maxProperty = (TProperty)this.Owner[(object)this.maxPropertyName];

            if (minProperty.Value.CompareTo(maxProperty.Value) <= 0)
            {
                return;
            }

            if (changedName == this.minPropertyName)
            {
                using (maxProperty.InternalUseAsWritable())
                {
                    maxProperty.Value = minProperty.Value;
                }
            }
            else
            {
                using (minProperty.InternalUseAsWritable())
                {
                    minProperty.Value = maxProperty.Value;
                }
            }
        }

        public override PropertyCollectionRule Clone()
        {
            return new SoftMutuallyBoundMinMaxRule<TValue, TProperty>(this.minPropertyName, this.maxPropertyName);
        }
    }
}
