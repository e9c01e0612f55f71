/*
 * Gives each timer-thread interface its own CreateRef overload. Each overload calls
 * IObjectRef.CreateRef with that interface's type and casts the result back, so callers get a
 * reference of the same interface without writing a cast.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Threading;

/// <summary>
/// <see cref="IObjectRef"/> extensions for types in <see cref="PaintDotNet.Threading"/>.
/// </summary>
public static class ThreadingObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ICompositorClockTimerThread CreateRef(this ICompositorClockTimerThread objectRef)
    {
        return (ICompositorClockTimerThread)objectRef.CreateRef(typeof(ICompositorClockTimerThread));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ITimerThread CreateRef(this ITimerThread objectRef)
    {
        return (ITimerThread)objectRef.CreateRef(typeof(ITimerThread));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IWaitableTimerTimerThread CreateRef(this IWaitableTimerTimerThread objectRef)
    {
        return (IWaitableTimerTimerThread)objectRef.CreateRef(typeof(IWaitableTimerTimerThread));
    }
}
