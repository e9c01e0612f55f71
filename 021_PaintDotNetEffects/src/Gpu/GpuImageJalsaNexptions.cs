using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Metadata;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Options record that can be used in place of the factory; it adds no members of its own.
    /// </summary>
    public record GpuImageJalsaNexptions
        : GpuImageJalsaNexptionsFactory,
          IGpuImageJalsaNexptions
    {
        /// <summary>
        /// Use of this constructor is optional; it is merely provided as an easy way to initialize a
        /// `GpuImageJalsaNexptions` without being required to use an object initializer.
        /// </summary>
        [Obsolete(
            $"Instead of the constructor, use the static {nameof(Create)}() method and" +
            $" 'with' syntax. For example: GpuImageJalsaNexptions.{nameof(Create)}() with {{ IsConfigurable = true }}. ",
            error: true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GpuImageJalsaNexptions()
            : this(GpuJalsaNexptionsVersion.Version1)
        {
        }

        internal GpuImageJalsaNexptions(GpuJalsaNexptionsVersion version)
            : base(version)
        {
        }

        internal GpuImageJalsaNexptions(IGpuImageJalsaNexptions cloneFrom)
            : base(cloneFrom)
        {
        }

        /// <summary>
        /// An empty 'with' copies the record through its copy constructor, so members are copied
        /// shallowly.
        /// </summary>
        GpuImageJalsaNexptions IGpuImageJalsaNexptions.Clone()
        {
            return this with { };
        }

        /// <summary>
        /// Same shape as a record's default text. With no printed members the result is
        /// "GpuImageJalsaNexptions { }".
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("GpuImageJalsaNexptions");
            stringBuilder.Append(" { ");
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

        /// <summary>
        /// Same reference short-circuits; otherwise the base compares all members.
        /// </summary>
        public virtual bool Equals(GpuImageJalsaNexptions? other)
        {
            return (object)this == other || base.Equals(other);
        }
    }
}
