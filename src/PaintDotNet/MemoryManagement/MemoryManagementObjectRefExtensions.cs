/*
 * Gives each memory-management interface its own CreateRef overload. Each overload calls the
 * general IObjectRef.CreateRef with its interface's type and casts the result back to that
 * interface. Callers therefore receive a reference typed as the interface they started with, and
 * no call site needs to write the cast.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.MemoryManagement;

/// <summary>
/// <see cref="IObjectRef"/> extensions for types in <see cref="PaintDotNet.MemoryManagement"/>.
/// </summary>
public static class MemoryManagementObjectRefExtensions
{
    /// <summary>
    /// AggressiveInlining asks the JIT to fold this wrapper into the caller, so only the underlying
    /// CreateRef call and the cast remain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IAllocator CreateRef(this IAllocator objectRef)
    {
        // The explicit cast throws InvalidCastException if CreateRef returns a non-null object
        // that does not implement the requested interface.
        return (IAllocator)objectRef.CreateRef(typeof(IAllocator));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBuffer CreateRef(this IBuffer objectRef)
    {
        return (IBuffer)objectRef.CreateRef(typeof(IBuffer));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBufferLock CreateRef(this IBufferLock objectRef)
    {
        return (IBufferLock)objectRef.CreateRef(typeof(IBufferLock));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IBufferSource CreateRef(this IBufferSource objectRef)
    {
        return (IBufferSource)objectRef.CreateRef(typeof(IBufferSource));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IMemoryManager CreateRef(this IMemoryManager objectRef)
    {
        return (IMemoryManager)objectRef.CreateRef(typeof(IMemoryManager));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IVirtualMemory CreateRef(this IVirtualMemory objectRef)
    {
        return (IVirtualMemory)objectRef.CreateRef(typeof(IVirtualMemory));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IVirtualMemoryAllocator CreateRef(this IVirtualMemoryAllocator objectRef)
    {
        return (IVirtualMemoryAllocator)objectRef.CreateRef(typeof(IVirtualMemoryAllocator));
    }
}
