/*
 * Describes one blend setup as a mutable value type. It has a factor pair and an operation for the
 * plain channels, a parallel Alpha-suffixed set, and a constant BlendFactor. Equality and hashing
 * cover all seven properties. The six enums are compared by value, and the BlendFactor is compared
 * through its own element-wise rules. Because every property has a public setter, a copy taken
 * from another property or collection can be changed without affecting the source.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public struct BlendDescription
        : IEquatable<BlendDescription>
    {
        public Blend SourceBlend { get; set; }

        public Blend DestinationBlend { get; set; }

        public BlendOperation BlendOperation { get; set; }

        public Blend SourceBlendAlpha { get; set; }

        public Blend DestinationBlendAlpha { get; set; }

        public BlendOperation BlendOperationAlpha { get; set; }

        public BlendFactor BlendFactor { get; set; }

        /// <summary>
        /// Every argument is stored unchanged, with no range checks. An out-of-range enum value or
        /// a NaN factor is kept and compared like any other value.
        /// </summary>
        public BlendDescription(
            Blend sourceBlend,
            Blend destinationBlend,
            BlendOperation blendOperation,
            Blend sourceBlendAlpha,
            Blend destinationBlendAlpha,
            BlendOperation blendOperationAlpha,
            BlendFactor blendFactor)
        {
            this.SourceBlend = sourceBlend;
            this.DestinationBlend = destinationBlend;
            this.BlendOperation = blendOperation;
            this.SourceBlendAlpha = sourceBlendAlpha;
            this.DestinationBlendAlpha = destinationBlendAlpha;
            this.BlendOperationAlpha = blendOperationAlpha;
            this.BlendFactor = blendFactor;
        }

        /// <summary>
        /// The six enums are compared with ==. The factor is compared through BlendFactor.Equals,
        /// which uses float.Equals on each element. So a factor holding NaN still equals another
        /// with NaN in the same slot, and 0 equals -0.
        /// </summary>
        public bool Equals(BlendDescription other)
        {
            return
                this.SourceBlend == other.SourceBlend &&
                this.DestinationBlend == other.DestinationBlend &&
                this.BlendOperation == other.BlendOperation &&
                this.SourceBlendAlpha == other.SourceBlendAlpha &&
                this.DestinationBlendAlpha == other.DestinationBlendAlpha &&
                this.BlendOperationAlpha == other.BlendOperationAlpha &&
                this.BlendFactor.Equals(other.BlendFactor);
        }
    
        public override bool Equals(object obj) => EquatableUtil.Equals<BlendDescription, object>(this, obj);
        public static bool operator ==(BlendDescription a, BlendDescription b) => a.Equals(b);
        public static bool operator !=(BlendDescription a, BlendDescription b) => !(a == b);

        /// <summary>
        /// This mirrors Equals: six enums cast to int plus the factor's own hash, so descriptions
        /// that compare equal produce the same combined hash.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                (int)this.SourceBlend,
                (int)this.DestinationBlend,
                (int)this.BlendOperation,
                (int)this.SourceBlendAlpha,
                (int)this.DestinationBlendAlpha,
                (int)this.BlendOperationAlpha,
                this.BlendFactor.GetHashCode());
        }
    }
}
