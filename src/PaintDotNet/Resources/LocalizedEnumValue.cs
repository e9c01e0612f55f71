/*
 * Holds one enum value together with its type, its declared name and its localized display name,
 * all fixed at construction.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Resources
{
    internal sealed partial class LocalizedEnumValue
    {
        private readonly Type enumType;
        private readonly Enum enumValue;
        private readonly string enumValueName;
        private readonly string localizedName;

        public Type EnumType => this.enumType;

        public Enum EnumValue => this.enumValue;

        public string EnumValueName => this.enumValueName;

        public string LocalizedName => this.localizedName;

        public LocalizedEnumValue(Type enumType, Enum enumValue, string enumValueName, string localizedName)
        {
            // All four arguments are checked for null through the Validate chain before any field
            // is assigned.
            Validate.Begin()
                .IsNotNull(enumType, nameof(enumType))
                .IsNotNull(enumValue, nameof(enumValue))
                .IsNotNull(enumValueName, nameof(enumValueName))
                .IsNotNull(localizedName, nameof(localizedName))
                .Check();

            this.enumType = enumType;
            this.enumValue = enumValue;
            this.enumValueName = enumValueName;
            this.localizedName = localizedName;
        }

        /// <summary>
        /// Returning the localized name means anything that formats this object through ToString
        /// shows the translated text instead of the raw enum name.
        /// </summary>
        public override string ToString()
        {
            return this.LocalizedName;
        }
    }
}
