/*
 * A true/false property; every constructor funnels into the four-argument one, filling in false as
 * the default, writable, and the shared default failure result, and Clone copies through a private
 * constructor.
 */
namespace PaintDotNet.PropertySystem
{
    public sealed class BooleanProperty
        : Property<bool>
    {
        public BooleanProperty(object name)
            : this(name, false)
        {
        }

        public BooleanProperty(object name, bool defaultValue)
            : this(name, defaultValue, false)
        {
        }

        public BooleanProperty(object name, bool defaultValue, bool readOnly)
            : this(name, defaultValue, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public BooleanProperty(object name, bool defaultValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, readOnly, vvfResult)
        {
        }

        private BooleanProperty(BooleanProperty copyMe, BooleanProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }

        /// <summary>
        /// Passing this twice picks the private copying constructor rather than a public one, which
        /// takes its state from copyMe.
        /// </summary>
        public override Property Clone() => new BooleanProperty(this, this);

        /// <summary>
        /// Both values are valid, so there is nothing to clamp.
        /// </summary>
        protected override bool OnClampNewValueT(bool newValue) => newValue;
    }
}
