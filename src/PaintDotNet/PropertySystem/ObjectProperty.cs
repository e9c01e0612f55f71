/*
 * A property that holds any object; clamping returns the value unchanged, and it reports no
 * support for getting or setting through text.
 */
namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A property holding any object; every value is valid. It has no text form.
    /// </summary>
    public sealed class ObjectProperty
        : Property<object>
    {
        /// <summary>
        /// Only the default value and read-only flag can be chosen; the failure result is always
        /// the shared default.
        /// </summary>
        public ObjectProperty(object name, object defaultValue)
            : this(name, defaultValue, false)
        {
        }

        public ObjectProperty(object name, object defaultValue, bool readOnly)
            : base(name, defaultValue, readOnly, DefaultValueValidationFailureResult)
        {
        }

        private ObjectProperty(ObjectProperty copyMe, ObjectProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }

        public override Property Clone() => new ObjectProperty(this, this);

        protected override object OnClampNewValueT(object newValue) => newValue;

        internal override bool SupportsGetSetViaString => false;
    }
}
