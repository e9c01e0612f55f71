/*
 * Wraps a GCHandle in a struct typed by its target's class, so Target reads back as T and Alloc
 * takes a T. The static GCHandleT class forwards to the generic Alloc so the type argument can be
 * inferred. A GCHandleT converts implicitly to GCHandle. A GCHandle converts to GCHandleT only
 * through an explicit cast, which checks the target's type. Equality and hashing use the wrapped
 * handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Runtime;

internal static class GCHandleT
{
    public static GCHandleT<T> Alloc<T>(T value, GCHandleType type)
        where T : class
    {
        return GCHandleT<T>.Alloc(value, type);
    }

    public static GCHandleT<T> Alloc<T>(T value)
        where T : class
    {
        return GCHandleT<T>.Alloc(value);
    }
}

internal struct GCHandleT<T>
    : IEquatable<GCHandleT<T>>,
      IDisposable
    where T : class
{
#pragma warning disable IDE1006 // Naming Styles
    private GCHandle gcHandle;
#pragma warning restore IDE1006 // Naming Styles

    public static GCHandleT<T> Alloc(T value, GCHandleType type)
    {
        return new GCHandleT<T>(GCHandle.Alloc(value, type));
    }

    public static GCHandleT<T> Alloc(T value)
    {
        // Defaults to a Normal handle, which keeps the target alive until freed.
        return Alloc(value, GCHandleType.Normal);
    }

    public static GCHandleT<T> FromIntPtr(IntPtr value)
    {
        var gcHandle = GCHandle.FromIntPtr(value);
        return (GCHandleT<T>)gcHandle;
    }

    public readonly bool IsAllocated => this.gcHandle.IsAllocated;

    public T Target
    {
        readonly get
        {
            // Throws InvalidCastException if the handle was retargeted through a raw GCHandle to a
            // non-T object; a null target passes through.
            return (T)this.gcHandle.Target;
        }

        set
        {
            this.gcHandle.Target = value;
        }
    }

    private GCHandleT(GCHandle gcHandle)
    {
        this.gcHandle = gcHandle;
    }

    /// <summary>
    /// Frees rather than returning to a pool, and only when allocated, so disposing a default value
    /// does nothing.
    /// </summary>
    public void Dispose()
    {
        if (this.IsAllocated)
        {
            this.Free();
        }
    }

    public readonly bool Equals(GCHandleT<T> other)
    {
        return this == other;
    }

    public override readonly bool Equals(object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    public override readonly int GetHashCode()
    {
        return this.gcHandle.GetHashCode();
    }

    public static bool operator ==(GCHandleT<T> a, GCHandleT<T> b)
    {
        return a.gcHandle == b.gcHandle;
    }

    public static bool operator !=(GCHandleT<T> a, GCHandleT<T> b)
    {
        return !(a == b);
    }

    public static implicit operator GCHandle(GCHandleT<T> gcHandle)
    {
        return gcHandle.gcHandle;
    }

    public static explicit operator GCHandleT<T>(GCHandle gcHandle)
    {
        var target = gcHandle.Target;

        // Null is accepted, as for a pooled handle whose target was cleared or a weak handle whose
        // object was collected.
        if (target is not null and not T)
        {
            throw new InvalidCastException($"cannot cast {target.GetType().FullName} to {typeof(T).FullName}");
        }

        return new GCHandleT<T>(gcHandle);
    }

    /// <summary>
    /// Meaningful only for Pinned handles.
    /// </summary>
    public readonly IntPtr AddrOfPinnedObject()
    {
        return this.gcHandle.AddrOfPinnedObject();
    }

    public void Free()
    {
        this.gcHandle.Free();
    }

    /// <summary>
    /// Pairs with FromIntPtr, which rebuilds the handle and checks the target type through the
    /// explicit conversion.
    /// </summary>
    public readonly IntPtr ToIntPtr()
    {
        return GCHandle.ToIntPtr(this.gcHandle);
    }
}
