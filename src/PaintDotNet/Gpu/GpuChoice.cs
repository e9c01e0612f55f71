using PaintDotNet.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PaintDotNet.Gpu
{
    /// <summary>
    /// Which GPU renders: a policy (the system's default adapter, the one that uses the least power,
    /// the fastest one, or the software rasterizer), or one adapter named by its identity (vendor,
    /// device, subsystem and revision IDs, with its description for display). It is kept as text in
    /// the settings: the policy's name, or for an adapter
    /// "SpecificAdapter;vendor;device;subsystem;revision;description" (the IDs in hexadecimal).
    /// </summary>
    internal sealed partial class GpuChoice
        : IEquatable<GpuChoice>,
          IFormattable,
          IParsable<GpuChoice>
    {
        private const char separator = ';';

        public static GpuChoice Default { get; } = new GpuChoice(GpuChoiceType.Default);
        public static GpuChoice MinimumPower { get; } = new GpuChoice(GpuChoiceType.MinimumPower);
        public static GpuChoice HighPerformance { get; } = new GpuChoice(GpuChoiceType.HighPerformance);
        public static GpuChoice Software { get; } = new GpuChoice(GpuChoiceType.Software);

        public GpuChoiceType Type { get; }

        /// <summary>
        /// The adapter's identity; all zero and null for a policy.
        /// </summary>
        public uint VendorID { get; }
        public uint DeviceID { get; }
        public uint SubSystemID { get; }
        public uint Revision { get; }
        public string? AdapterDescription { get; }

        private GpuChoice(GpuChoiceType type)
        {
            if (type == GpuChoiceType.SpecificAdapter || !Enum.IsDefined(type))
            {
                throw new ArgumentOutOfRangeException(nameof(type));
            }

            this.Type = type;
        }

        public GpuChoice(uint vendorID, uint deviceID, uint subSystemID, uint revision, string adapterDescription)
        {
            ArgumentNullException.ThrowIfNull(adapterDescription);
            this.Type = GpuChoiceType.SpecificAdapter;
            this.VendorID = vendorID;
            this.DeviceID = deviceID;
            this.SubSystemID = subSystemID;
            this.Revision = revision;
            this.AdapterDescription = adapterDescription;
        }

        public static GpuChoice FromType(GpuChoiceType type)
        {
            return type switch
            {
                GpuChoiceType.Default => Default,
                GpuChoiceType.MinimumPower => MinimumPower,
                GpuChoiceType.HighPerformance => HighPerformance,
                GpuChoiceType.Software => Software,
                _ => throw new ArgumentOutOfRangeException(nameof(type), "an adapter choice needs the adapter's identity")
            };
        }

        /// <summary>
        /// An adapter is shown by its description; a policy by its string resource
        /// ("GpuChoiceType.Default", ...), or by its name where the resources lack it.
        /// </summary>
        public string GetDisplayName()
        {
            if (this.Type == GpuChoiceType.SpecificAdapter)
            {
                return this.AdapterDescription!;
            }

            string typeName = this.Type.ToString();
            return PdnResources.GetString("GpuChoiceType." + typeName) ?? typeName;
        }

        /// <summary>
        /// Two adapter choices are equal when the IDs match; the description is only for display.
        /// </summary>
        public bool Equals([NotNullWhen(true)] GpuChoice? other)
        {
            return other is not null
                && this.Type == other.Type
                && this.VendorID == other.VendorID
                && this.DeviceID == other.DeviceID
                && this.SubSystemID == other.SubSystemID
                && this.Revision == other.Revision;
        }

        public override bool Equals(object? obj) => Equals(obj as GpuChoice);

        public override int GetHashCode() => HashCode.Combine(this.Type, this.VendorID, this.DeviceID, this.SubSystemID, this.Revision);

        public static bool operator ==(GpuChoice? a, GpuChoice? b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(GpuChoice? a, GpuChoice? b) => !(a == b);

        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);

        /// <summary>
        /// The format is ignored: there is one text form, the one Parse reads.
        /// </summary>
        public string ToString(string? format, IFormatProvider? formatProvider)
        {
            if (this.Type != GpuChoiceType.SpecificAdapter)
            {
                return this.Type.ToString();
            }

            return string.Join(
                separator,
                this.Type.ToString(),
                this.VendorID.ToString("X", CultureInfo.InvariantCulture),
                this.DeviceID.ToString("X", CultureInfo.InvariantCulture),
                this.SubSystemID.ToString("X", CultureInfo.InvariantCulture),
                this.Revision.ToString("X", CultureInfo.InvariantCulture),
                this.AdapterDescription);
        }

        public static GpuChoice Parse(string s, IFormatProvider? provider)
        {
            ArgumentNullException.ThrowIfNull(s);

            if (!TryParse(s, provider, out GpuChoice? result))
            {
                throw new FormatException($"'{s}' is not a GPU choice");
            }

            return result;
        }

        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out GpuChoice result)
        {
            result = null;

            if (string.IsNullOrWhiteSpace(s))
            {
                return false;
            }

            // The description comes last and may itself hold the separator.
            string[] fields = s.Split(separator, 6);

            if (!Enum.TryParse(fields[0].Trim(), ignoreCase: false, out GpuChoiceType type)
                || !Enum.IsDefined(type)
                || int.TryParse(fields[0], out _))
            {
                return false;
            }

            if (type != GpuChoiceType.SpecificAdapter)
            {
                if (fields.Length != 1)
                {
                    return false;
                }

                result = FromType(type);
                return true;
            }

            if (fields.Length != 6
                || !TryParseID(fields[1], out uint vendorID)
                || !TryParseID(fields[2], out uint deviceID)
                || !TryParseID(fields[3], out uint subSystemID)
                || !TryParseID(fields[4], out uint revision))
            {
                return false;
            }

            result = new GpuChoice(vendorID, deviceID, subSystemID, revision, fields[5]);
            return true;
        }

        private static bool TryParseID(string text, out uint value)
        {
            return uint.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
        }
    }
}
