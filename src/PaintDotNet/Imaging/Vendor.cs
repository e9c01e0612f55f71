/*
 * Vendor is a value type around one Guid, and its equality, hash and ToString all use that Guid
 * alone; GetName maps it back to a Vendors property name for the debugger display.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace PaintDotNet.Imaging
{
    [DebuggerDisplay("{GetName()}")]
    public readonly struct Vendor : IEquatable<Vendor>
    {
        private readonly Guid guid;
        public Guid Guid => guid;

        public static explicit operator Vendor(Guid guid) => new Vendor(guid);
        public static explicit operator Guid(Vendor pixelFormat) => pixelFormat.Guid;

        public Vendor(Guid guid) => this.guid = guid;

        public override string ToString() => guid.ToString();

        public bool Equals(Vendor other) => guid.Equals(other.guid);
        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);
        public static bool operator ==(Vendor a, Vendor b) => a.Equals(b);
        public static bool operator !=(Vendor a, Vendor b) => !(a == b);

        public override int GetHashCode() => guid.GetHashCode();

        // PERF: not cached, called for debugger only
        public string GetName()
        {
            // Reflects over Vendors on every call; a Vendor equal to one of its properties yields
            // that property's name, and an unlisted Guid falls through to the same text ToString
            // gives.
            PropertyInfo[] vendorProps = typeof(Vendors).GetProperties(BindingFlags.Public | BindingFlags.Static);

            foreach (var prop in vendorProps)
            {
                // Skips properties of other types so the cast below never meets a non-Vendor
                // value.
                if (prop.PropertyType != typeof(Vendor))
                {
                    continue;
                }

                // Each Vendors getter builds a fresh Vendor, so the match compares guid fields,
                // not instances.
                Vendor value = (Vendor)prop.GetValue(null);

                if (value.guid == this.guid)
                {
                    return prop.Name;
                }
            }

            return this.guid.ToString();
        }

        /// <summary>
        /// Returns an anonymous object pairing GetName's result with the Guid, so each call also
        /// repeats the reflection lookup.
        /// </summary>
        private object ToDump()
        {
            return new
            {
                Name = this.GetName(),
                this.Guid,
            };
        }
    }
}
