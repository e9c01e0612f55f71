using System;
using System.Text;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Holds the static Create entry point; the record equality, hashing and ToString members defer to
/// the base options.
/// </summary>
public abstract record GpuDrawingJalsaNexptionsFactory
    : GpuImageJalsaNexptions,
      IEquatable<GpuDrawingJalsaNexptionsFactory>
{
    public static GpuDrawingJalsaNexptions Create()
    {
        // New options always start at Version2.
        return new GpuDrawingJalsaNexptions(GpuJalsaNexptionsVersion.Version2);
    }

    private protected GpuDrawingJalsaNexptionsFactory(GpuJalsaNexptionsVersion version)
        : base(version)
    {
    }

    private protected GpuDrawingJalsaNexptionsFactory(IGpuImageJalsaNexptions cloneFrom)
        : base(cloneFrom)
    {
    }

    public override string ToString()
    {
        var sb = new StringBuilder();

        sb.Append("GpuDrawingJalsaNexptionsFactory");
        sb.Append(" { ");
        // The extra space is appended only when PrintMembers wrote something, which gives "{ a = 1
        // }" for members and "{ }" for none.
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }

        sb.Append('}');

        return sb.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);

    /// <summary>
    /// Equality compares only objects whose contract is this exact type.
    /// </summary>
    protected override Type EqualityContract => typeof(GpuDrawingJalsaNexptionsFactory);

    public override int GetHashCode() => base.GetHashCode();

    public virtual bool Equals(GpuDrawingJalsaNexptionsFactory? other)
        => ReferenceEquals(this, other) || base.Equals(other);
}
