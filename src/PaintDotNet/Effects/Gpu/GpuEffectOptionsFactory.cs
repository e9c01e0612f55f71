using System;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Contains the factory for creating GPU effect options (<see cref="GpuEffectOptions"/>).
    /// </summary>
    public abstract record GpuEffectOptionsFactory : EffectOptionsBase
    {
        /// <summary>
        /// Provides the type for equality comparison.
        /// Derived classes return their own type for proper equality semantics.
        /// </summary>
        protected override Type EqualityContract => typeof(GpuEffectOptionsFactory);

        /// <summary>
        /// Creates and returns <see cref="GpuEffectOptions" />.
        /// </summary>
        public static GpuEffectOptions Create()
        {
            // Every options object from this factory is built with Version2.
            return new GpuEffectOptions(GpuEffectOptionsVersion.Version2);
        }

        /// <summary>
        /// Private protected, so only types in this assembly can derive from this record.
        /// </summary>
        private protected GpuEffectOptionsFactory()
        {
        }

        private protected GpuEffectOptionsFactory(IEffectOptions cloneFrom)
            : base(cloneFrom)
        {
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="GpuEffectOptionsFactory"/>-derived type object.
        /// </summary>
        /// <returns>
        /// A string that represents the current <see cref="GpuEffectOptionsFactory"/>-derived type object.
        /// </returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new();
            stringBuilder.Append("GpuEffectOptionsFactory");
            stringBuilder.Append(" { ");
            // The space before the closing brace is added only when PrintMembers wrote something,
            // so an empty member list prints as "GpuEffectOptionsFactory { }".
            if (this.PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
        {
            // Adds no members of its own; output and equality come entirely from the base record.
            return base.PrintMembers(builder);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Called by <see cref="IEquatable{T}.Equals(T?)" /> of the derived-type, to determine whether
        /// two records are equal.
        /// </summary>
        /// <param name="other">The record to compare to this one.</param>
        /// <returns>
        /// <c>true</c> if both records are equal, otherwise <c>false</c>.
        /// </returns>
        public virtual bool Equals(GpuEffectOptionsFactory? other)
        {
            // A reference-equality shortcut comes first; otherwise the base record decides.
            // Because EqualityContract is fixed to this type, derived records that don't override
            // it compare as this type.
            return (object)this == other || base.Equals(other);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpuEffectOptionsFactory"/> class.
        /// This is a copy constructor required by the C# compiler for derived records.
        /// </summary>
        protected GpuEffectOptionsFactory(GpuEffectOptionsFactory original) : base(original)
        {
        }
    }
}
