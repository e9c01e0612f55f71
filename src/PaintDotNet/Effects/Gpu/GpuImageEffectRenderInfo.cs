/*
 * Mutable render info for image effects, with no members of its own; ToReadOnly turns it into a
 * ReadOnlyGpuImageEffectRenderInfo.
 */
using System;
using System.Linq;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    internal record GpuImageEffectRenderInfo
        : GpuEffectRenderInfo,
          IGpuImageEffectRenderInfo
    {
        /// <summary>
        /// Starts from the shared read-only defaults; GpuImageEffect then sets ColorContext from
        /// the options' DefaultColorContext through an object initializer.
        /// </summary>
        public GpuImageEffectRenderInfo()
            : this(ReadOnlyGpuImageEffectRenderInfo.Default)
        {
        }

        public GpuImageEffectRenderInfo(IReadOnlyGpuImageEffectRenderInfo original)
            : base(original)
        {
        }

        public override IReadOnlyGpuImageEffectRenderInfo ToReadOnly()
        {
            // Passes this record to the read-only record's constructor, which takes the current
            // values.
            return new ReadOnlyGpuImageEffectRenderInfo(this);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("GpuImageEffectRenderInfo");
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

        public virtual bool Equals(GpuImageEffectRenderInfo? other)
        {
            return (object)this == other || base.Equals(other);
        }
    }
}
