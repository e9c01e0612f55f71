/*
 * Mutable value type that holds one Direct2D factory setting, the DebugLevel, with value equality.
 * Equality, the == and != operators and the hash code are all based on that one field, so two
 * instances with the same level are interchangeable.
 */
#nullable enable

using System;

namespace PaintDotNet.Direct2D1
{
    public struct FactoryOptions
        : IEquatable<FactoryOptions>
    {
        private DebugLevel debugLevel;

        public DebugLevel DebugLevel
        {
            get
            {
                return this.debugLevel;
            }

            set
            {
                this.debugLevel = value;
            }
        }

        public FactoryOptions(DebugLevel debugLevel)
        {
            this.debugLevel = debugLevel;
        }

        public bool Equals(FactoryOptions other)
        {
            return this.debugLevel == other.debugLevel;
        }

        public override bool Equals(object? obj)
        {
            // The boxed comparison is handed to EquatableUtil; the typed Equals above compares the
            // debug level.
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(FactoryOptions a, FactoryOptions b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(FactoryOptions a, FactoryOptions b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Casting the enum to int gives equal hashes for equal levels, which matches Equals.
            return (int)this.debugLevel;
        }
    }
}
