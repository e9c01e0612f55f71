/*
 * Value-type key naming a palette by its location and name, where equality and hashing both ignore
 * letter case in the name.
 */
using PaintDotNet;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.AppModel
{
    internal readonly struct PaletteID : IEquatable<PaletteID>
    {
        public PaletteLocation Location { get; }
        public string Name { get; }

        public PaletteID(PaletteLocation location, string name)
        {
            Location = location;
            Name = name;
        }

        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// For example, the names 'Warm' and 'WARM' in the same location are equal, while any
        /// difference in location makes two IDs unequal.
        /// </summary>
        public bool Equals(PaletteID other) => (Location == other.Location) && StringComparer.OrdinalIgnoreCase.Equals(Name, other.Name);

        /// <summary>
        /// Hashes the name with the same case-insensitive comparer that Equals uses, so equal IDs
        /// always produce equal hash codes.
        /// </summary>
        public override int GetHashCode() => HashCodeUtil.CombineHashCodes((int)Location, StringComparer.OrdinalIgnoreCase.GetHashCode(Name));
    }
}
