/*
 * Abstract record base for plugin options. Every constructor calls the derived CheckAssembly and
 * throws if it fails, and copies are allowed only between identical runtime types. A one-way
 * freeze flag, set atomically, makes OnFrozen run once. Cloning uses a with-expression, and since
 * the custom copy constructor does not copy the flag, a clone always starts unfrozen. Equality and
 * hashing cover only the equality contract and the frozen state.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

#nullable enable

namespace PaintDotNet.AppModel;

/// <summary>
/// Base class for plugin options.
/// Can be cloned.
/// </summary>
public abstract record PluginOptions
    : IPluginOptions,
    IInternalImpl
{
    /// <summary>
    /// Read through Volatile and set through Interlocked, so a freeze on one thread is seen by
    /// readers on others.
    /// </summary>
    private bool isFrozen;

    private protected abstract bool CheckAssembly();

    protected virtual Type EqualityContract => typeof(PluginOptions);

    /// <summary>
    /// Performs initialization of the current instance.
    /// </summary>
    private protected PluginOptions()
    {
        VerifyAssembly();
    }

    protected PluginOptions(PluginOptions original)
    {
        // This copy constructor copies no fields, so a with-clone of a frozen instance starts
        // unfrozen and editable.
        OnConstructingCopy(original);
    }

    private protected PluginOptions(IPluginOptions original)
    {
        OnConstructingCopy(original);
    }

    private void OnConstructingCopy(object original)
    {
        VerifyAssembly();
        Validate.IsNotNull(original, nameof(original));

        // Requires an exact runtime type match; a base and a derived instance are rejected even
        // though one is assignable to the other.
        if (GetType() != original.GetType())
        {
            throw new ArgumentException($"Can only clone across identical types. GetType() == {GetType()}, cloneFrom.GetType() == {original.GetType()}", nameof(original));
        }
    }

    private protected void VerifyAssembly()
    {
        if (!CheckAssembly())
        {
            throw new InternalErrorException("Custom derived classes are not allowed");
        }
    }

    internal bool IsFrozen => Volatile.Read(in isFrozen);

    bool IPluginOptions.IsFrozen => IsFrozen;

    private protected void VerifyNotFrozen()
    {
        if (IsFrozen)
        {
            throw new InvalidOperationException();
        }
    }

    internal void Freeze()
    {
        // Exchange returns the previous value, so only the call that flips false to true runs
        // OnFrozen; later calls do nothing.
        if (!Interlocked.Exchange(ref this.isFrozen, true))
        {
            OnFrozen();
        }
    }

    void IPluginOptions.Freeze()
    {
        Freeze();
    }

    private protected virtual void OnFrozen()
    {
    }

    PluginOptions IPluginOptions.Clone()
    {
        // The empty with-expression goes through the record's copy path, producing an unfrozen
        // instance of the same runtime type.
        return this with { };
    }

    void IInternalImpl.InternalImplementationOnly()
    {
        // Marker member; calling it through the interface throws.
        throw new NotImplementedException();
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("PluginOptions");
        stringBuilder.Append(" { ");
        // The base PrintMembers returns false, giving "PluginOptions { }". A PrintMembers that
        // writes members and returns true gets a space before the closing brace.
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        return false;
    }

    public override int GetHashCode()
    {
        // The frozen flag is part of the hash, so freezing changes it; an instance used as a hash
        // key before freezing is not found again afterwards.
        return EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(isFrozen);
    }

    public virtual bool Equals(PluginOptions? other)
    {
        // Equal when it is the same reference, or when both the EqualityContract and the frozen
        // state match; a frozen and an unfrozen instance of the same type are unequal.
        return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<bool>.Default.Equals(isFrozen, other.isFrozen));
    }
}
