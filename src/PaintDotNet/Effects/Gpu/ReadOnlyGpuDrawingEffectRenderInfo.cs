/*
 * Read-only render info for drawing effects, built on the image-effect read-only info and adding
 * no members. A static Default, seeded from the image-effect defaults, is what the parameterless
 * constructor copies.
 */
using System;
using System.Linq;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// RenderInfo read by the effect instance.
    /// </summary>
    internal record ReadOnlyGpuDrawingEffectRenderInfo
        : ReadOnlyGpuImageEffectRenderInfo,
          IReadOnlyGpuDrawingEffectRenderInfo
    {
        /// <summary>
        /// Built with the private constructor from the image-effect defaults, not with the
        /// parameterless constructor. That constructor reads Default, which is still null while
        /// this field is being initialized. The empty 'with' changes nothing.
        /// </summary>
        public static readonly IReadOnlyGpuDrawingEffectRenderInfo Default =
            new ReadOnlyGpuDrawingEffectRenderInfo(ReadOnlyGpuImageEffectRenderInfo.Default) with
            {
            };

        /// <summary>
        /// Chains to the copy constructor with Default, so it relies on Default already being set.
        /// </summary>
        public ReadOnlyGpuDrawingEffectRenderInfo()
            : this(Default)
        {
        }

        public ReadOnlyGpuDrawingEffectRenderInfo(IReadOnlyGpuDrawingEffectRenderInfo original)
            : base(original)
        {
        }

        /// <summary>
        /// Private, so only this record can build a drawing info from plain image-effect info, as
        /// Default does.
        /// </summary>
        private ReadOnlyGpuDrawingEffectRenderInfo(IReadOnlyGpuImageEffectRenderInfo baseOriginal)
            : base(baseOriginal)
        {
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("ReadOnlyGpuDrawingEffectRenderInfo");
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

        public virtual bool Equals(ReadOnlyGpuDrawingEffectRenderInfo? other)
        {
            // The same reference returns true at once; otherwise the base comparison decides.
            return (object)this == other || base.Equals(other);
        }
    }
}
