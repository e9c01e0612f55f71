/*
 * Options record for image-style GPU effects that adds no members of its own, so copying,
 * printing, equality and hashing pass straight through to GpuImageEffectOptionsFactory. The public
 * constructor is a compile-time error, so callers use Create() with 'with' syntax. The internal
 * constructors either start from a version or copy another options object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Metadata;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    public record GpuImageEffectOptions
        : GpuImageEffectOptionsFactory,
          IGpuImageEffectOptions
    {
        /// <summary>
        /// Use of this constructor is optional; it is merely provided as an easy way to initialize a
        /// `GpuImageEffectOptions` without being required to use an object initializer.
        /// </summary>
        [Obsolete(
            $"Instead of the constructor, use the static {nameof(Create)}() method and" +
            $" 'with' syntax. For example: GpuImageEffectOptions.{nameof(Create)}() with {{ IsConfigurable = true }}. ",
            error: true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GpuImageEffectOptions()
            : this(GpuEffectOptionsVersion.Version1)
        {
        }

        /// <summary>
        /// The obsolete public constructor would chain here with Version1.
        /// </summary>
        internal GpuImageEffectOptions(GpuEffectOptionsVersion version)
            : base(version)
        {
        }

        internal GpuImageEffectOptions(IGpuImageEffectOptions cloneFrom)
            : base(cloneFrom)
        {
        }

        GpuImageEffectOptions IGpuImageEffectOptions.Clone()
        {
            // A 'with' expression with no changes gives a new record with the same member values,
            // typed as GpuImageEffectOptions.
            return this with { };
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("GpuImageEffectOptions");
            stringBuilder.Append(" { ");
            // The space before the closing brace is added only when PrintMembers reports that it
            // wrote something.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public virtual bool Equals(GpuImageEffectOptions? other)
        {
            // The same reference returns true at once; otherwise the base comparison decides,
            // since this record adds no fields.
            return (object)this == other || base.Equals(other);
        }
    }
}
