using System;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// Represents a setting whose value is a byte[].
    /// </summary>
    internal sealed class ByteArraySetting
        : Setting<byte[]>
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ByteArraySetting"/> class.
        /// </summary>
        /// <param name="path">The setting path to use.</param>
        /// <param name="scope">The setting scope to use.</param>
        /// <param name="defaultValue">The setting's default value.</param>
        public ByteArraySetting(string path, SettingScope scope, byte[] defaultValue)
            : base(path, scope, defaultValue, Converters.ByteArraySettingConverter.Instance)
        {
        }

        /// <inheritdoc/>
        protected override bool AreValuesEqualT(byte[] value1, byte[] value2)
        {
            // Compares contents, so two distinct arrays holding the same bytes count as equal;
            // comparing references would report a change.
            return new Span<byte>(value1).SequenceEqual(value2);
        }

        /// <inheritdoc/>
        protected override Setting OnClone()
        {
            // Passes the same default array to the clone rather than a copy.
            return new ByteArraySetting(Path, Scope, DefaultValue);
        }
    }
}
