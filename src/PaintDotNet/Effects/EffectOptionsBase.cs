/*
 * Adds the IsConfigurable flag for effects on top of PluginOptions, and gives the record
 * hand-written copy, equality, hashing and text members that include that flag. The cloning
 * constructors copy the flag from their source. The setter calls VerifyNotFrozen before storing a
 * value. ToString, Equals and GetHashCode each chain to the base record's members before adding
 * the flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PaintDotNet.AppModel;

namespace PaintDotNet.Effects;

public abstract record EffectOptionsBase
    : PluginOptions, IEffectOptions
{
    private bool isConfigurable = false;

    protected override Type EqualityContract => typeof(EffectOptionsBase);

    private protected EffectOptionsBase()
    {
    }

    private protected EffectOptionsBase(IEffectOptions cloneFrom)
        : base(cloneFrom)
    {
        IsConfigurable = cloneFrom.IsConfigurable;
    }

    /// <summary>
    /// Returns true only when the runtime type is declared in the same assembly as
    /// EffectOptionsBase.
    /// </summary>
    private protected override bool CheckAssembly() => GetType().Assembly == typeof(EffectOptionsBase).Assembly;

    public bool IsConfigurable
    {
        get => this.isConfigurable;
        set
        {
            VerifyNotFrozen();
            this.isConfigurable = value;
        }
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    public override string ToString()
    {
        StringBuilder sb = new();
        sb.Append(nameof(EffectOptionsBase));
        sb.Append(" { ");
        // The trailing space is added only when PrintMembers reports that it wrote members, giving
        // text such as "EffectOptionsBase { IsConfigurable = False }".
        if (PrintMembers(sb))
        {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append($"{nameof(IsConfigurable)} = ");
        builder.Append(IsConfigurable);
        return true;
    }

    /// <summary>
    /// Multiplies the base hash and adds the flag's hash, so records that differ only in
    /// IsConfigurable usually hash differently.
    /// </summary>
    public override int GetHashCode() => (base.GetHashCode() * -1521134295) + EqualityComparer<bool>.Default.GetHashCode(this.isConfigurable);

    public virtual bool Equals(EffectOptionsBase? other) =>
        ReferenceEquals(this, other) ||
        (base.Equals(other) &&
        EqualityComparer<bool>.Default.Equals(this.isConfigurable, other.isConfigurable));

    protected EffectOptionsBase(EffectOptionsBase original)
        : base(original)
    {
        this.isConfigurable = original.isConfigurable;
    }
}
