using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A colour property: the value is a ManagedColor, a colour together with the colour context it
    /// is given in, so an effect reads it in its document's own colour space. AlphaMode says what
    /// becomes of the colour's alpha: kept and shown (Straight, Show), kept but hidden from the
    /// control (IgnoreForUI), ignored by the user of the value (Ignore), or forced opaque (NoAlpha).
    /// Null is not a valid value.
    /// </summary>
    public sealed class ManagedColorProperty
        : Property<ManagedColor>
    {
        private readonly ManagedColorPropertyAlphaMode alphaMode;

        public ManagedColorPropertyAlphaMode AlphaMode => this.alphaMode;

        public ManagedColorProperty(object name, ManagedColor defaultValue, ManagedColorPropertyAlphaMode alphaMode)
            : this(name, defaultValue, alphaMode, false)
        {
        }

        public ManagedColorProperty(object name, ManagedColor defaultValue, ManagedColorPropertyAlphaMode alphaMode, bool readOnly)
            : this(name, defaultValue, alphaMode, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public ManagedColorProperty(object name, ManagedColor defaultValue, ManagedColorPropertyAlphaMode alphaMode, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, MakeOpaqueIf(alphaMode, defaultValue ?? throw new ArgumentNullException(nameof(defaultValue))), readOnly, vvfResult)
        {
            this.alphaMode = alphaMode;
        }

        private ManagedColorProperty(ManagedColorProperty copyMe, ManagedColorProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
            this.alphaMode = copyMe.alphaMode;
        }

        public override Property Clone() => new ManagedColorProperty(this, this);

        protected override bool OnValidateNewValueT(ManagedColor newValue)
        {
            return newValue is not null
                && (this.alphaMode != ManagedColorPropertyAlphaMode.NoAlpha || newValue.Get(newValue.ColorContext).A == 1.0f);
        }

        /// <summary>
        /// Null becomes the default value; with NoAlpha, the colour is made opaque in its own
        /// colour context.
        /// </summary>
        protected override ManagedColor OnClampNewValueT(ManagedColor newValue)
        {
            return newValue is null ? this.DefaultValue : MakeOpaqueIf(this.alphaMode, newValue);
        }

        private static ManagedColor MakeOpaqueIf(ManagedColorPropertyAlphaMode alphaMode, ManagedColor color)
        {
            if (alphaMode != ManagedColorPropertyAlphaMode.NoAlpha)
            {
                return color;
            }

            ColorRgba128Float value = color.Get(color.ColorContext);
            if (value.A == 1.0f)
            {
                return color;
            }

            value.A = 1.0f;
            return ManagedColor.Create(value, color.ColorContext);
        }
    }
}
