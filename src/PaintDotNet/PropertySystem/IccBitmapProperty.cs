/*
 * A property whose value is an IIccBitmapSource, accepted without clamping and not convertible
 * through strings.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.PropertySystem
{
    internal sealed class IccBitmapProperty
        : Property<IIccBitmapSource>
    {
        /// <summary>
        /// Used only by Clone. It carries over the name, default value, read-only flag and
        /// validation failure result.
        /// </summary>
        private IccBitmapProperty(IccBitmapProperty copyMe)
            : base(copyMe.Name, copyMe.DefaultValue, copyMe.ReadOnly, copyMe.ValueValidationFailureResult)
        {
        }

        /// <summary>
        /// Any new value is kept unchanged, because there is no range to clamp an image source to.
        /// </summary>
        protected override IIccBitmapSource OnClampNewValueT(IIccBitmapSource newValue)
        {
            return newValue;
        }

        public override Property Clone()
        {
            return new IccBitmapProperty(this);
        }

        internal override bool SupportsGetSetViaString => false;
    }
}
