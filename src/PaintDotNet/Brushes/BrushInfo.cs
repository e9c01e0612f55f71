/*
 * Wraps a non-blank brush ID as a value: equality and hashing compare the ID ordinally, every text
 * form is the ID itself, and parsing trims the text before wrapping it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// Names a brush by its ID (the brush setting's value); its text form is the ID.
    /// </summary>
    internal sealed class BrushInfo
        : IEquatable<BrushInfo>,
          IFormattable,
          IParsable<BrushInfo>
    {
        public BrushInfo(string id)
        {
            // The constructor does not trim, so new BrushInfo(" a ") keeps the spaces.
            ArgumentException.ThrowIfNullOrWhiteSpace(id);
            this.ID = id;
        }

        public string ID { get; }

        public bool Equals(BrushInfo? other)
        {
            // Ordinal and case-sensitive: "Round" and "round" are different brushes.
            return other is not null && string.Equals(this.ID, other.ID, StringComparison.Ordinal);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as BrushInfo);
        }

        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(this.ID);
        }

        public override string ToString()
        {
            return this.ID;
        }

        /// <summary>
        /// Format and provider are ignored.
        /// </summary>
        public string ToString(string? format, IFormatProvider? formatProvider)
        {
            return this.ID;
        }

        public static BrushInfo Parse(string s, IFormatProvider? provider)
        {
            ArgumentNullException.ThrowIfNull(s);

            // Null was already rejected above, so only blank text reaches the FormatException.
            if (!TryParse(s, provider, out BrushInfo? result))
            {
                throw new FormatException($"'{s}' is not a brush ID");
            }

            return result;
        }

        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out BrushInfo result)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                result = null;
                return false;
            }

            // Trimming makes " Round " parse equal to new BrushInfo("Round").
            result = new BrushInfo(s.Trim());
            return true;
        }
    }
}
