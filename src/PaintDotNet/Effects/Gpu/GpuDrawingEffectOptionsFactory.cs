/*
 * Base record for GPU drawing-effect options: Create returns options at Version2, and the
 * overrides tie record equality, hashing and printing to this type. The constructors are private
 * protected, so only derived types in this assembly can build instances, either from a version or
 * by cloning existing options.
 */
using System;
using System.Text;

namespace PaintDotNet.Effects.Gpu;

public abstract record GpuDrawingEffectOptionsFactory
    : GpuImageEffectOptions,
      IEquatable<GpuDrawingEffectOptionsFactory>
{
    public static GpuDrawingEffectOptions Create()
    {
        return new GpuDrawingEffectOptions(GpuEffectOptionsVersion.Version2);
    }

    private protected GpuDrawingEffectOptionsFactory(GpuEffectOptionsVersion version)
        : base(version)
    {
    }

    private protected GpuDrawingEffectOptionsFactory(IGpuImageEffectOptions cloneFrom)
        : base(cloneFrom)
    {
    }

    public override string ToString()
    {
        var sb = new StringBuilder();

        sb.Append("GpuDrawingEffectOptionsFactory");
        sb.Append(" { ");
        // With members printed, the text reads GpuDrawingEffectOptionsFactory { members }; with
        // none, the extra space is skipped and it reads GpuDrawingEffectOptionsFactory { }.
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');

        return sb.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);

    /// <summary>
    /// Record Equals compares EqualityContract, so this value takes part in every equality check.
    /// </summary>
    protected override Type EqualityContract => typeof(GpuDrawingEffectOptionsFactory);

    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Reference equality short-circuits; otherwise the base record comparison decides.
    /// </summary>
    public virtual bool Equals(GpuDrawingEffectOptionsFactory? other)
        => ReferenceEquals(this, other) || base.Equals(other);
}
