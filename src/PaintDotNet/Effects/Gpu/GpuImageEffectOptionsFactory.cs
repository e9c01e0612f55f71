namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Represents all of the basic options for defining an GPU-based image effect.
    /// </summary>
    /// <remarks>
    /// This type is used to provide a type system (enforced at compile-time) for describing what kind of <see
    /// cref="IGpuEffectOptions"/> you pass to the <see cref="GpuImageEffect{TToken}"/> constructor.
    /// </remarks>
    public abstract record GpuImageEffectOptionsFactory : GpuEffectOptions
    {
        /// <inheritdoc/>
        protected override System.Type EqualityContract => typeof(GpuImageEffectOptionsFactory);

        /// <summary>
        /// Creates a new instance of <see cref="GpuImageEffectOptions"/>.
        /// </summary>
        /// <returns>A new instance using version 2.</returns>
        public static GpuImageEffectOptions Create() => new(GpuEffectOptionsVersion.Version2);

        /// <inheritdoc/>
        private protected GpuImageEffectOptionsFactory(GpuEffectOptionsVersion version)
            : base(version)
        {
        }

        /// <inheritdoc/>
        private protected GpuImageEffectOptionsFactory(IGpuEffectOptions cloneFrom)
            : base(cloneFrom)
        {
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Mirrors the compiler-generated record ToString shape, so the output reads
            // "GpuImageEffectOptionsFactory { ... }" rather than the derived type's name.
            var builder = new System.Text.StringBuilder();
            builder.Append(nameof(GpuImageEffectOptionsFactory));
            builder.Append(" { ");

            // PrintMembers returns true only when it wrote at least one member; the extra space
            // keeps "{ a = 1 }" symmetric, while an empty record prints "{ }".
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }

            builder.Append('}');

            return builder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(System.Text.StringBuilder builder)
        {
            // Adds no members of its own, so the printed list is exactly what the base record
            // prints.
            return base.PrintMembers(builder);
        }

        /// <inheritdoc/>
        public override int GetHashCode() => base.GetHashCode();

        /// <inheritdoc/>
        public virtual bool Equals(GpuImageEffectOptionsFactory? other)
        {
            // The reference check short-circuits identical instances; everything else is decided
            // by the base record, whose EqualityContract comparison rejects a null other.
            return ReferenceEquals(this, other)
                || base.Equals(other);
        }
    }
}
