/*
 * Holds an absolute http or https address. It is checked once against the default when constructed
 * and again through OnValidateNewValueT for each new value. The failure rule is fixed to throwing,
 * and clamping throws as well, so an invalid address is never stored.
 */
using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A link (shown as a link label). Only absolute http and https addresses are valid.
    /// </summary>
    public sealed class UriProperty
        : Property<Uri>
    {
        public UriProperty(object name, Uri defaultValue)
            : this(name, defaultValue, false)
        {
        }

        public UriProperty(object name, Uri defaultValue, bool readOnly)
            : base(name, defaultValue, readOnly, ValueValidationFailureResult.ThrowException)
        {
            // A null or relative default, or one with another scheme such as ftp, throws here.
            if (!IsValidUri(defaultValue))
            {
                throw new ArgumentOutOfRangeException(nameof(defaultValue), "The address must be an absolute http or https address");
            }
        }

        private UriProperty(UriProperty copyMe, UriProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
        }

        public override Property Clone() => new UriProperty(this, this);

        private static bool IsValidUri(Uri? uri)
        {
            return uri is not null
                && uri.IsAbsoluteUri
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        protected override bool OnValidateNewValueT(Uri newValue) => IsValidUri(newValue);

        /// <summary>
        /// An address cannot be clamped; the failure rule is always to throw.
        /// </summary>
        protected override Uri OnClampNewValueT(Uri newValue)
        {
            throw new ArgumentOutOfRangeException(nameof(newValue));
        }

        internal override void SetValueFromString(string value)
        {
            // Relative or malformed text fails in the Uri constructor before validation runs.
            this.Value = new Uri(value, UriKind.Absolute);
        }
    }
}
