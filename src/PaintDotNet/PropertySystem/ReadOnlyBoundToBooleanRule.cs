/*
 * Keeps one property's read-only flag equal to a Boolean property's value XORed with inverse,
 * setting it once at start-up and again each time the Boolean property changes.
 */
namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// Makes the target property read-only while a Boolean property is true (or, with inverse,
    /// while it is false).
    /// </summary>
    public sealed class ReadOnlyBoundToBooleanRule
        : PropertyCollectionRule
    {
        private readonly string targetPropertyName;
        private readonly string sourceBooleanPropertyName;
        private readonly bool inverse;

        public ReadOnlyBoundToBooleanRule(object targetPropertyName, object sourceBooleanPropertyName, bool inverse)
        {
            this.targetPropertyName = GetName(targetPropertyName);
            this.sourceBooleanPropertyName = GetName(sourceBooleanPropertyName);
            this.inverse = inverse;
        }

        protected override void OnInitialized() => Sync();

        protected override void OnPropertyValueChangedCore(Property property)
        {
            // Changes to the target itself are ignored, so a ReadOnly set on it directly holds
            // until the Boolean next changes.
            if (property.Name == this.sourceBooleanPropertyName)
            {
                Sync();
            }
        }

        /// <summary>
        /// For example, a true source with inverse false makes the target read-only; with inverse
        /// true the same source makes it writable.
        /// </summary>
        private void Sync()
        {
            var source = (BooleanProperty)this.Owner[(object)this.sourceBooleanPropertyName];
            this.Owner[(object)this.targetPropertyName].ReadOnly = source.Value ^ this.inverse;
        }

        public override PropertyCollectionRule Clone()
        {
            return new ReadOnlyBoundToBooleanRule(this.targetPropertyName, this.sourceBooleanPropertyName, this.inverse);
        }
    }
}
