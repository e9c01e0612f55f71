/*
 * Gives each memory-management interface a strongly typed CreateRef extension. Each of the seven
 * overloads forwards to ObjectRefExtensions.CreateRef with its own interface type and casts the
 * result back, so callers get a new reference of the same interface without a manual cast.
 * Aggressive inlining reduces each wrapper to the shared call.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement;

internal static class MemoryManagementObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IAllocator CreateRef(this IAllocator objectRef)
    {
        // Passing typeof(IAllocator) rather than the object's runtime type is what lets the
        // returned reference be cast to IAllocator, and the other overloads follow the same
        // pattern.
        return (IAllocator)ObjectRefExtensions.CreateRef(objectRef, typeof(IAllocator));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBuffer CreateRef(this IBuffer objectRef)
    {
        return (IBuffer)ObjectRefExtensions.CreateRef(objectRef, typeof(IBuffer));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBufferLock CreateRef(this IBufferLock objectRef)
    {
        return (IBufferLock)ObjectRefExtensions.CreateRef(objectRef, typeof(IBufferLock));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBufferSource CreateRef(this IBufferSource objectRef)
    {
        return (IBufferSource)ObjectRefExtensions.CreateRef(objectRef, typeof(IBufferSource));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMemoryManager CreateRef(this IMemoryManager objectRef)
    {
        return (IMemoryManager)ObjectRefExtensions.CreateRef(objectRef, typeof(IMemoryManager));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IVirtualMemory CreateRef(this IVirtualMemory objectRef)
    {
        return (IVirtualMemory)ObjectRefExtensions.CreateRef(objectRef, typeof(IVirtualMemory));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IVirtualMemoryAllocator CreateRef(this IVirtualMemoryAllocator objectRef)
    {
        return (IVirtualMemoryAllocator)ObjectRefExtensions.CreateRef(objectRef, typeof(IVirtualMemoryAllocator));
    }
}
